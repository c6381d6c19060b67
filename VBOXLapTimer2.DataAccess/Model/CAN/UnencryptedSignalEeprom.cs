/*
 * Clear-text layout of a 121-byte signal slot. The constructor always sets used to 0xFF, and the
 * name and units arrays are reachable only through read-only properties.
 */
namespace VBOXLapTimer2.DataAccess.Model.CAN;

using System.Runtime.InteropServices;

/// <summary>
/// A 121-byte slot starting with the 0xFF "used" flag, which the reader tells it apart by; zero
/// padded after the units.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 121)]
public struct UnencryptedSignalEeprom : IUnencryptedSignalEeprom
{
    /// <summary>
    /// Set only by the constructor; a default-constructed value leaves it 0.
    /// </summary>
    private byte used;

    public UnencryptedSignalEeprom(int id, byte dlc, byte flags, byte length, byte startBit, byte multiplexorType, float multiplexorValue, float factor, float offset, float maximum, float minimum, byte[] name, byte[] units)
    {
        (used, ID, DLC, Flags, Length, StartBit) = (0xFF, id, dlc, flags, length, startBit);
        (MultiplexorType, MultiplexorValue, Factor, Offset, Maximum, Minimum) = (multiplexorType, multiplexorValue, factor, offset, maximum, minimum);
        (this.name, this.units) = (name, units);
    }

    /// <summary>
    /// The backing fields of these getter-only properties marshal in declaration order right after
    /// used: 1 + 4 + 5×1 + 5×4 = 30 bytes, so name starts at offset 30.
    /// </summary>
    public int ID { get; }

    public byte DLC { get; }

    public byte Flags { get; }

    public byte Length { get; }

    public byte StartBit { get; }

    public byte MultiplexorType { get; }

    public float MultiplexorValue { get; }

    public float Factor { get; }

    public float Offset { get; }

    public float Maximum { get; }

    public float Minimum { get; }

    /// <summary>
    /// name ends at 95 and units at 111; Size = 121 covers the remaining 10 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
    private byte[] name;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    private byte[] units;

    public readonly byte[] Name => name;

    public readonly byte[] Units => units;
}
