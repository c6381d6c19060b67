// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: finds a multiplexed signal's
// multiplexor in the explorer's tree.
namespace Racelogic.WPF.Controls.CAN.Extensions;

using Racelogic.DataSource;
using Racelogic.WPF.Controls.CAN.Controls.Explorer;

public static class SignalModelExtensions
{
    /// <summary>The first multiplexor under <paramref name="root"/> sent in the same frame (ID) as <paramref name="node"/>, or null.</summary>
    public static SignalModel? FindAssociatedMultiplexor(this SignalModel node, TreeNodeModel root)
    {
        foreach (var child in root.Children)
        {
            var found = child is SignalModel { Signal: { MultiplexorType: MultiplexorType.Multiplexor } signal } multiplexor
                && signal.Id == node.Signal?.Id && signal.IsIdExtended == node.Signal.IsIdExtended
                ? multiplexor
                : node.FindAssociatedMultiplexor(child);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }
}
