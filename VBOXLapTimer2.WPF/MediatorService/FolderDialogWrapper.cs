/*
 * Shows the wrapped folder browser and returns the selected path read from its FileName property,
 * or an empty string when no folder was chosen.
 */
using Racelogic.WPF.Controls;

namespace VBOXLapTimer2.WPF.MediatorService;

public class FolderDialogWrapper
{
    private readonly FolderBrowserDialog backingDialog;

    public FolderDialogWrapper(FolderBrowserDialog folderBrowserDialog)
    {
        this.backingDialog = folderBrowserDialog;
    }
    
    public string GetFolderName()
    {
        var result = this.backingDialog.ShowDialog();
        return result.HasValue && result.Value ? this.backingDialog.FileName : string.Empty;
    }
}
