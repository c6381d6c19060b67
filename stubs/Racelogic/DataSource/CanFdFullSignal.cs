// Stand-in for the maker's Racelogic.DataSource library: a CAN (or CAN-FD) signal's full definition,
// as the CAN controls hand it around. Value equality, so a signal read back from a settings file
// equals the one a database offers.
namespace Racelogic.DataSource.CanFd;

public record CanFdFullSignal
{
    public string Name { get; set; } = string.Empty;

    public string Group { get; set; } = string.Empty;

    public string Units { get; set; } = string.Empty;

    public int Id { get; set; }

    public bool IsIdExtended { get; set; }

    public byte Dlc { get; set; } = 8;

    public byte StartBit { get; set; }

    public byte Length { get; set; } = 8;

    public bool IsSigned { get; set; }

    public bool IsBigEndian { get; set; }

    public bool IsFloat { get; set; }

    public float Factor { get; set; } = 1;

    public float Offset { get; set; }

    public float Minimum { get; set; }

    public float Maximum { get; set; }

    public MultiplexorType MultiplexorType { get; set; }

    public float? MultiplexorValue { get; set; }

    public bool IsFd { get; set; }

    public bool IsEncrypted { get; set; }

    public bool ArePropertiesProtected { get; set; }
}
