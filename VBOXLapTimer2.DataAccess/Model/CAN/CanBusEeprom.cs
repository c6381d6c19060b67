/*
 * Packed on-file CAN bus settings: two rates in different units and three single-byte flags, with
 * no padding between fields.
 */
namespace VBOXLapTimer2.DataAccess.Model.CAN;

using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CanBusEeprom
{
    /// <summary>In kbit/s.</summary>
    public uint BaudRate;

    public byte CanTermination;

    public byte CanAcknowledgement;

    public byte SupportsCanFd;

    /// <summary>In bit/s.</summary>
    public uint FlexibleDataRateBaudRate;
}
