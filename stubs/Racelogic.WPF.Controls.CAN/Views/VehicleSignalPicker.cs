// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the vehicle database picker, the
// chosen model's signals, each with its selected and enabled state.
namespace Racelogic.WPF.Controls.CAN.Controls.VehicleDatabase;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

public class VehicleSignalPicker : UserControl
{
    public VehicleSignalPicker()
    {
        var signal = new FrameworkElementFactory(typeof(CheckBox));
        signal.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected"));
        signal.SetBinding(IsEnabledProperty, new Binding("IsEnabled"));
        signal.SetBinding(ContentProperty, new Binding("Signal.Name"));
        var list = new ListBox { ItemTemplate = new DataTemplate { VisualTree = signal } };
        list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("WrappedSignals"));
        Content = list;
    }
}
