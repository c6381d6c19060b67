// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: where a selectable signal comes from.
namespace Racelogic.WPF.Controls.CAN;

[Flags]
public enum CanSourceTypes
{
    None = 0,
    VehicleFeatures = 1,
    PreciseDatabase = 2,
    VbMessage = 4,
    CustomDbc = 8,
    GenericObd = 16,
    KnownObd = 32,
    CanModule = 64,
    Wizard = 128,
}
