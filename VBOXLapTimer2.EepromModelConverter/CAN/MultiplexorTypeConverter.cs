namespace VBOXLapTimer2.EepromModelConverter.CAN;

using Racelogic.DataSource;

/// <summary>A multiplexor type is stored as its enum value in one byte.</summary>
internal static class MultiplexorTypeConverter
{
    internal static byte ToWireByte(MultiplexorType type) => (byte)type;

    internal static MultiplexorType FromWireByte(byte value) => (MultiplexorType)value;
}
