namespace VBOXLapTimer2.WPF.Views.SettingsPages;

/// <summary>
/// Interaction logic for GeneralSettingsView.xaml.
/// </summary>
public partial class GeneralSettingsView : UserControl
{
    public GeneralSettingsView()
    {
        // No view model is assigned here, so the DataContext is inherited from the parent element.
        this.InitializeComponent();
    }
}
