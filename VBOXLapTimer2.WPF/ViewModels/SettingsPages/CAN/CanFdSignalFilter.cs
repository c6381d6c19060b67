/*
 * Strips CAN FD signals from signal trees as they are added to the explorer's signal collection.
 * Each newly added top-level node is walked recursively. FD signals are removed, and any
 * non-signal child left with no children is pruned as well.
 */
namespace VBOXLapTimer2.WPF.ViewModels.SettingsPages.CAN;

using System.Collections.Specialized;
using Racelogic.WPF.Controls.CAN.Controls;
using Racelogic.WPF.Controls.CAN.Controls.Explorer;

internal sealed class CanFdSignalFilter
{
    internal CanFdSignalFilter(ExplorerControlViewModel explorer)
    {
        explorer.SignalsCollection.Children.CollectionChanged += OnLoadedFilesChanged;
    }

    private void OnLoadedFilesChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems is null)
        {
            return;
        }

        foreach (TreeNodeModel node in e.NewItems.OfType<TreeNodeModel>())
        {
            RemoveFlexibleDataRateSignals(node);
        }
    }

    private static void RemoveFlexibleDataRateSignals(TreeNodeModel node)
    {
        // Iterates over a snapshot so children can be removed during the loop. Example: a group
        // holding only FD signals is emptied and then removed. A group with one FD signal and one
        // other signal keeps the other.
        foreach (var child in node.Children.ToList())
        {
            if (child is SignalModel signal)
            {
                if (signal.Signal?.IsFd == true)
                {
                    node.Children.Remove(signal);
                }
            }
            else
            {
                RemoveFlexibleDataRateSignals(child);

                if (child.Children.Count == 0)
                {
                    node.Children.Remove(child);
                }
            }
        }
    }
}
