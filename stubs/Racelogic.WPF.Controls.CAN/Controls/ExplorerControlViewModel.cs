// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the signal explorer, a tree whose
// root holds one node per loaded signal database.
namespace Racelogic.WPF.Controls.CAN.Controls;

using CommunityToolkit.Mvvm.ComponentModel;
using Racelogic.WPF.Controls.CAN.Controls.Explorer;

public class ExplorerControlViewModel : ObservableObject
{
    /// <summary>Whether signals the user creates join the tree; this stand-in's tree takes no user signals either way.</summary>
    public bool AddUserDefinedSignalsToTreeView { get; set; }

    public TreeNodeModel SignalsCollection { get; } = new() { Name = "Signals" };
}
