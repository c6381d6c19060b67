// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the CAN bit rates (bit/s) the bus
// settings offer; each value is the rate itself, as the domain stores it.
namespace Racelogic.WPF.Controls.CAN.Enums;

public enum FdRatesEnum : uint
{
    Rate125K = 125000,
    Rate250K = 250000,
    Rate500K = 500000,
    Rate1M = 1000000,
    Rate2M = 2000000,
    Rate4M = 4000000,
    Rate5M = 5000000,
    Rate8M = 8000000,
}
