namespace VBOXLapTimer2.DataAccess.Model;

using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RaceLogicConfigHeaderEeprom
{
    public FileTypeEnum type;

    public uint payLoadLength;

    public byte fileVersion;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public byte[] payLoadVersion;

    /// <summary>CRC-16 (polynomial 0x1021, start 0) of the stored data block.</summary>
    public ushort payLoadChecksum;

    /// <summary>The partial key of an encrypted data block; all zero when it is plain.</summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[] keyPart;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
    public byte[] reserved;
}
