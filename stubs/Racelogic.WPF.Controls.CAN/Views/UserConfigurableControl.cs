// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the user signal picker, the
// explorer's tree of signals and a button that opens the signal editor on a new signal.
namespace Racelogic.WPF.Controls.CAN.Controls;

using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.WPF.Controls.CAN.Messages;

public class UserConfigurableControl : UserControl
{
    public UserConfigurableControl()
    {
        var name = new System.Windows.FrameworkElementFactory(typeof(TextBlock));
        name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
        var tree = new TreeView { ItemTemplate = new System.Windows.HierarchicalDataTemplate { ItemsSource = new Binding("Children"), VisualTree = name } };
        tree.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("SignalsCollection.Children"));
        var add = new Button { Content = "Add signal" };
        add.Click += (_, _) => WeakReferenceMessenger.Default.Send(EditSignalMessage.Create(null));
        DockPanel.SetDock(add, Dock.Bottom);
        Content = new DockPanel { Children = { add, tree } };
    }
}
