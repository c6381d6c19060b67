/*
 * Control bound to the container's ISelectedSignalsViewModel. Unlike most of these views, it
 * assigns the context after its XAML loads.
 */
namespace VBOXLapTimer2.WPF.Views.SettingsPages.CAN;

using Racelogic.WPF.Controls.CAN.Controls.SignalSelection;

/// <summary>
/// Interaction logic for SelectedMultiplexorsView.xaml.
/// </summary>
public partial class SelectedMultiplexorsView : UserControl
{
    public SelectedMultiplexorsView()
    {
        this.InitializeComponent();

        this.DataContext = Ioc.Default.GetRequiredService<ISelectedSignalsViewModel>();
    }
}
