/*
 * Shows the wrapped file dialog and returns the chosen path. The result is an empty string when
 * the dialog is cancelled or returns no result.
 */
using Microsoft.Win32;

namespace VBOXLapTimer2.WPF.MediatorService;

internal class FileDialogWrapper : IFileSelectionWrapper
{
    private readonly FileDialog backingDialog;

    public FileDialogWrapper(FileDialog fileDialog)
    {
        this.backingDialog = fileDialog;
    }

    public string GetFileName()
    {
        var result = this.backingDialog.ShowDialog();
        return result.HasValue && result.Value ? this.backingDialog.FileName : string.Empty;
    }
}
