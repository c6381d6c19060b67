// Stand-in for the maker's Racelogic.CanPackage library: a vehicle database signal as a picker
// offers it.
namespace Racelogic.CanPackage;

using Racelogic.DataSource.CanFd;

public interface IVehicleSignalWrapperReadOnly
{
    CanFdFullSignal Signal { get; }

    bool IsSelected { get; }

    bool IsEnabled { get; }
}
