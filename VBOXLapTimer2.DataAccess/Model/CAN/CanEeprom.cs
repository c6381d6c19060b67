/*
 * CAN section of the data block. The slots are kept as raw bytes, so each slot can hold either an
 * encrypted or an unencrypted signal layout of the same size.
 */
namespace VBOXLapTimer2.DataAccess.Model.CAN;

using System.Runtime.InteropServices;

/// <summary>The bus settings and the signal slots (121 bytes each), multiplexors first.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CanEeprom
{
    public CanBusEeprom Bus;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public byte[] Reserved;

    /// <summary>
    /// 2 × 121 = 242 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2 * 121)]
    public byte[] Multiplexors;

    /// <summary>
    /// 32 × 121 = 3872 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32 * 121)]
    public byte[] Signals;

    public CanEeprom(CanBusEeprom bus, byte[] reserved, byte[] multiplexors, byte[] signals)
    {
        (Bus, Reserved, Multiplexors, Signals) = (bus, reserved, multiplexors, signals);
    }
}
