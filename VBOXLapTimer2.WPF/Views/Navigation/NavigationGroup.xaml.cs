/*
 * Ribbon group whose data context is whatever the service container supplies for
 * INavigationViewModel, set before the XAML loads.
 */
namespace VBOXLapTimer2.WPF.Views.Navigation;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using VBOXLapTimer2.WPF.ViewModels.Navigation;

/// <summary>
/// Interaction logic for NavigationGroup.xaml.
/// </summary>
public partial class NavigationGroup : Group
{
    public NavigationGroup()
    {
        this.DataContext = Ioc.Default.GetService(typeof(INavigationViewModel));
        this.InitializeComponent();
    }
}
