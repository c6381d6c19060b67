/*
 * CAN metadata stored outside the data block, so it is never encrypted: one metadata entry per
 * slot, and the vehicle ECU database version as a fixed byte field.
 */
namespace VBOXLapTimer2.DataAccess.Model.Metadata;

using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CanMetadataEeprom
{
    /// <summary>Two multiplexor entries, then 32 signal entries; entry i pairs with slot i.</summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 34, ArraySubType = UnmanagedType.Struct)]
    public SignalMetadataEeprom[] SignalMetadatas;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] VehicleEcuDatabaseVersion;

    /// <summary>
    /// The metadata array is stored as passed in; the version text is UTF-8 encoded and fitted to
    /// the marshalled length of its 16-byte field.
    /// </summary>
    public CanMetadataEeprom(SignalMetadataEeprom[] metadatas, string vehicleDatabaseVersion)
    {
        SignalMetadatas = metadatas;
        VehicleEcuDatabaseVersion = ConversionHelperFunctions.FitToMarshaledArray<CanMetadataEeprom, byte>(
            nameof(VehicleEcuDatabaseVersion), Encoding.UTF8.GetBytes(vehicleDatabaseVersion), 0, 0);
    }
}
