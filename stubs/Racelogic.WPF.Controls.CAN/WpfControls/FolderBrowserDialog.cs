// Stand-in for the maker's Racelogic.WPF.Controls library: the folder picker, handing on to WPF's own
// OpenFolderDialog.
using Microsoft.Win32;

namespace Racelogic.WPF.Controls;

public class FolderBrowserDialog
{
    public string FileName { get; private set; } = string.Empty;

    public bool? ShowDialog()
    {
        var dialog = new OpenFolderDialog();
        bool? result = dialog.ShowDialog();
        FileName = dialog.FolderName;
        return result;
    }
}
