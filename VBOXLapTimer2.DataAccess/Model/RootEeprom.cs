namespace VBOXLapTimer2.DataAccess.Model;

using System.Runtime.InteropServices;
using VBOXLapTimer2.DataAccess.Model.Metadata;

/// <summary>The whole settings file: header, data block (maybe encrypted) and plain metadata.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RootEeprom
{
    public RaceLogicConfigHeaderEeprom Header;

    /// <summary>The marshalled DataBlockEepromV1 (4133 bytes) padded to whole 8-byte blocks.</summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4136)]
    public byte[] DataBlock;

    public SoftwareMetadataEeprom SoftwareMetadata;
}
