/*
 * The part of RootEeprom that is never encrypted: the CAN metadata and the program version in 16
 * UTF-8 bytes.
 */
namespace VBOXLapTimer2.DataAccess.Model.Metadata;

using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct SoftwareMetadataEeprom
{
    public CanMetadataEeprom CanMetadata;

    /// <summary>The writing program's version as text; empty when it has none.</summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] SoftwareVersion;

    public SoftwareMetadataEeprom(CanMetadataEeprom canMetadata)
    {
        CanMetadata = canMetadata;
        // Read once at construction from the process's entry assembly, not from this library.
        SoftwareVersion = ConversionHelperFunctions.FitToMarshaledArray<SoftwareMetadataEeprom, byte>(
            nameof(SoftwareVersion), Encoding.UTF8.GetBytes(Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? string.Empty), 0, 0);
    }
}
