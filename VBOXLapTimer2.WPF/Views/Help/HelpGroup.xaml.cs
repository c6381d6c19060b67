/*
 * Ribbon group bound to the container's HelpViewModel. GetService gives null if none is
 * registered.
 */
namespace VBOXLapTimer2.WPF.Views.Help;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using VBOXLapTimer2.WPF.ViewModels.Help;

/// <summary>
/// Interaction logic for HelpGroup.xaml.
/// </summary>
public partial class HelpGroup : Group
{
    public HelpGroup()
    {
        this.DataContext = Ioc.Default.GetService(typeof(HelpViewModel));
        this.InitializeComponent();
    }
}
