// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the CAN bus settings control,
// editing the container's bus settings view model.
namespace Racelogic.WPF.Controls.CAN.Controls.Bus;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using CommunityToolkit.Mvvm.DependencyInjection;

public class BusConfigControl : UserControl
{
    public BusConfigControl()
    {
        // Nothing hands the control its view model, so it takes the program's one.
        DataContext = Ioc.Default.GetService<IBusConfigCanViewModel>();
        Content = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Children =
            {
                new StackPanel { Children = { Check("Acknowledge", "Acknowledgement"), Check("Termination", "Termination"), Check("CAN FD", "CanFdMode") } },
                new StackPanel { Children = { Rates("Bus rate", "SelectedBusRate", "BusRates"), Rates("Data rate", "SelectedDataRate", "DataRates") } },
            },
        };
    }

    private static CheckBox Check(string label, string path)
    {
        var check = new CheckBox { Content = label };
        check.SetBinding(ToggleButton.IsCheckedProperty, new Binding(path));
        return check;
    }

    private static DockPanel Rates(string label, string path, string rates)
    {
        var box = new ComboBox();
        box.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(rates));
        box.SetBinding(Selector.SelectedItemProperty, new Binding(path));
        return new DockPanel { Children = { new Label { Content = label }, box } };
    }
}
