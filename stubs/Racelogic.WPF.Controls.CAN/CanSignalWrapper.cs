// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: a signal on its way to the
// selection, with where it came from.
namespace Racelogic.WPF.Controls.CAN;

using Racelogic.DataSource.CanFd;

public sealed class CanSignalWrapper
{
    private CanSignalWrapper(CanFdFullSignal signal, CanSourceTypes source, bool makePreselectLast) =>
        (Signal, Source, MakePreselectLast) = (signal, source, makePreselectLast);

    public CanFdFullSignal Signal { get; }

    public CanSourceTypes Source { get; }

    /// <summary>Asks a list showing the selection to preselect this signal once added.</summary>
    public bool MakePreselectLast { get; }

    public static CanSignalWrapper Create(CanFdFullSignal signal, CanSourceTypes source, bool makePreselectLast = false) =>
        new(signal, source, makePreselectLast);
}
