/*
 * Shows an about window bound to the container's AboutViewModel, which is assigned before its XAML
 * loads.
 */
namespace VBOXLapTimer2.WPF.Views.Help;

using VBOXLapTimer2.WPF.ViewModels.Help;

/// <summary>
/// Interaction logic for AboutWindow.xaml.
/// </summary>
public partial class AboutWindow : Window
{
    public AboutWindow()
    {
        this.DataContext = Ioc.Default.GetService<AboutViewModel>();
        this.InitializeComponent();
    }
}
