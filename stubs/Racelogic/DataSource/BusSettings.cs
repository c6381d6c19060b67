// Stand-in for the maker's Racelogic.DataSource library: the CAN bus settings (rates in bit/s).
namespace Racelogic.DataSource.Can;

public class BusSettings
{
    public uint BaudRate { get; set; } = 500000;

    public bool Termination { get; set; }

    public bool Acknowledged { get; set; }

    public bool SupportsFlexibleDatarate { get; set; }

    public uint DataRate { get; set; } = 2000000;
}
