// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: a signal on its way to the
// selection, with where it came from. No list here preselects, so makePreselectLast is not kept.
namespace Racelogic.WPF.Controls.CAN;

using Racelogic.DataSource.CanFd;

public sealed class CanSignalWrapper
{
    private CanSignalWrapper(CanFdFullSignal signal, CanSourceTypes source) => (Signal, Source) = (signal, source);

    public CanFdFullSignal Signal { get; }

    public CanSourceTypes Source { get; }

    public static CanSignalWrapper Create(CanFdFullSignal signal, CanSourceTypes source, bool makePreselectLast = false) => new(signal, source);
}
