// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the nodes of the signal explorer's
// tree (databases, groups, signals).
namespace Racelogic.WPF.Controls.CAN.Controls.Explorer;

using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Racelogic.DataSource.CanFd;

public class TreeNodeModel : ObservableObject
{
    public string Name { get; init; } = string.Empty;

    public ObservableCollection<TreeNodeModel> Children { get; } = [];
}

public class SignalModel : TreeNodeModel
{
    private bool isEnabled = true;

    public CanFdFullSignal? Signal { get; init; }

    public bool IsEnabled
    {
        get => isEnabled;
        set => SetProperty(ref isEnabled, value);
    }
}
