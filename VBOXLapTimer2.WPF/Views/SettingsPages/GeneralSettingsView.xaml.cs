namespace VBOXLapTimer2.WPF.Views.SettingsPages;

using VBOXLapTimer2.WPF.ViewModels.SettingsPages;

/// <summary>
/// Interaction logic for GeneralSettingsView.xaml.
/// </summary>
public partial class GeneralSettingsView : UserControl
{
    public GeneralSettingsView()
    {
        // The logging options and the time zone each bind to their own view model from the container.
        this.InitializeComponent();
        this.LogModePanel.DataContext = Ioc.Default.GetRequiredService<LogModeSettingsViewModel>();
        this.TimeZoneSelection.DataContext = Ioc.Default.GetRequiredService<GpsSettingsViewModel>();
    }
}
