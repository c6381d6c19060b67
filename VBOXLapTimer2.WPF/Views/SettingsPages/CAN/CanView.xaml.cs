/*
 * Settings page bound to the container's CanSettingsViewModel. GetRequiredService throws if it is
 * not registered.
 */
namespace VBOXLapTimer2.WPF.Views.SettingsPages.CAN;

using VBOXLapTimer2.WPF.ViewModels.SettingsPages.CAN;

/// <summary>
/// Interaction logic for CanView.xaml.
/// </summary>
public partial class CanView : UserControl
{
    public CanView()
    {
        this.DataContext = Ioc.Default.GetRequiredService<CanSettingsViewModel>();
        this.InitializeComponent();
    }
}
