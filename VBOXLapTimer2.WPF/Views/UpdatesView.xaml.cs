namespace VBOXLapTimer2.WPF.Views;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using VBOXLapTimer2.WPF.ViewModels;

/// <summary>
/// Interaction logic for UpdatesView.xaml.
/// </summary>
public partial class UpdatesView : SplitButton
{
    public UpdatesView()
    {
        // The view model is assigned before InitializeComponent so bindings resolve against it at
        // load.
        this.DataContext = Ioc.Default.GetService(typeof(UpdatesViewModel));
        this.InitializeComponent();

        var vm = ((UpdatesViewModel)this.DataContext);
        // The automatic update check, when enabled, runs once, when this button first loads into
        // its window, so that the check's dialogs are owned by that window.
        RoutedEventHandler runOnce = null;
        runOnce = (_, _) => { this.Loaded -= runOnce; vm.RunUpdateIfAutomaticUpdatesEnabled(Window.GetWindow(this)); };
        this.Loaded += runOnce;
    }
}
