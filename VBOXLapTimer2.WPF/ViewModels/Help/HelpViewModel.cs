/*
 * Exposes help and about commands for binding. Help builds the online help address from the
 * MindTouch URL template and a fixed content id and opens it. About shows a modal window.
 */
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Racelogic.Core.MindTouch;
using VBOXLapTimer2.WPF.Views.Help;

namespace VBOXLapTimer2.WPF.ViewModels.Help;

public class HelpViewModel : ObservableRecipient
{
    private const string HelpContentId = "VBLAPSetup";
    
    private IRelayCommand aboutCommand;

    private IRelayCommand helpCommand;

    public HelpViewModel()
    {
        this.aboutCommand = new RelayCommand(this.About);
        this.helpCommand = new RelayCommand(this.Help);
    }

    public IRelayCommand HelpCommand => this.helpCommand;
        
    public IRelayCommand AboutCommand => this.aboutCommand;

    private void Help()
    {
        // UseShellExecute must be true so that the operating system opens the URL with the default
        // browser; otherwise Process.Start would try to run it as an executable.
        Process.Start(new ProcessStartInfo(string.Format(MindTouchHelper.MindTouchLinkUrl, HelpContentId))
        {
            UseShellExecute = true
        });
    }

    private void About()
    {
        // ShowDialog blocks until the About window closes.
        new AboutWindow().ShowDialog();
    }
}
