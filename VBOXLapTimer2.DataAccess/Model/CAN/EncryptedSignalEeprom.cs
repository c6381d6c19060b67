/*
 * Layout of an encrypted signal slot: scaling and limits stay readable floats, while Data1, Data2
 * and Data3 are opaque bytes, followed by the name and the units.
 */
namespace VBOXLapTimer2.DataAccess.Model.CAN;

using System.Runtime.InteropServices;

/// <summary>A 121-byte slot whose frame layout is encrypted into Data2.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct EncryptedSignalEeprom
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[] Data1;

    public float Factor;

    public float Offset;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] Data2;

    public float Maximum;

    public float Minimum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[] Data3;

    /// <summary>
    /// The fields add up to 4+4+4+16+4+4+4+65+16 = 121 bytes, the slot size, and Pack = 1 leaves no
    /// gaps.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
    private byte[] name;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    private byte[] units;

    public EncryptedSignalEeprom(byte[] data1, float factor, float offset, byte[] data2, float maximum, float minimum, byte[] data3, byte[] name, byte[] units)
    {
        (Data1, Factor, Offset, Data2, Maximum, Minimum, Data3) = (data1, factor, offset, data2, maximum, minimum, data3);
        (this.name, this.units) = (name, units);
    }

    /// <summary>
    /// Returns the private array itself, not a copy.
    /// </summary>
    public readonly byte[] Name => name;

    public readonly byte[] Units => units;
}
