/*
 * Builds dialog wrappers, choosing an open or save dialog from the selection type and giving it
 * the filter and title. Each call creates a new dialog.
 */
using System;
using Microsoft.Win32;
using Racelogic.WPF.Controls;

namespace VBOXLapTimer2.WPF.MediatorService;

internal class FileDialogWrapperFactory : IFileSelectionWrapperFactory
{
    public IFileSelectionWrapper GetFileSelectionWrapper(string filter, string title, FileSelectionType type)
    {
        return new FileDialogWrapper(this.GetFileDialog(filter, title, type));
    }

    public FolderDialogWrapper GetFolderSelectionWrapper()
    {
        // The folder dialog comes from the Racelogic WPF controls rather than Microsoft.Win32.
        return new(new FolderBrowserDialog());
    }
    
    private FileDialog GetFileDialog(string filter, string title, FileSelectionType type)
    {
        switch (type)
        {
            case FileSelectionType.Open:
                return new OpenFileDialog
                {
                    Filter = filter,
                    Title = title,
                };
            case FileSelectionType.Save:
                return new SaveFileDialog
                {
                    Filter = filter,
                    Title = title
                };
            default:
                // Any selection type other than Open or Save throws here, before any dialog is
                // shown.
                throw new NotImplementedException();
        }
    }
}
