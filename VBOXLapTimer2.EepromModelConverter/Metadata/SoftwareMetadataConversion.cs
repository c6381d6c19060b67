namespace VBOXLapTimer2.EepromModelConverter.Metadata;

using VBOXLapTimer2.CoreDomain.Model.CAN;
using VBOXLapTimer2.DataAccess.Model.Metadata;

public static class SoftwareMetadataConversion
{
    /// <summary>Converts the given byte array to a list of standalone metadata signals.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static List<StandaloneSignalMetadata> GetStandAloneSignalMetadatas(this SoftwareMetadataEeprom eeprom)
    {
        var signalsMetadata = new List<StandaloneSignalMetadata>();
        // Placeholder slots are skipped by value equality. A real entry identical to the
        // placeholder is dropped too, and list indices then no longer match slot positions.
        foreach (var meta in eeprom.CanMetadata.SignalMetadatas.Where(x => !x.Equals(SignalMetadataEeprom.GetSignalPlaceholder())))
        {
            signalsMetadata.Add(meta.ToStandaloneMetadata());
        }

        return signalsMetadata;
    }

    /// <summary>Converts the given byte array to the software version.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static Version? GetSoftwareVersion(this SoftwareMetadataEeprom eeprom)
    {
        // An empty or unparsable version string yields null instead of throwing.
        return Version.TryParse(eeprom.SoftwareVersion.AsStringAndTrim(), out var version) ? version : null;
    }

    /// <summary>Converts the given byte array to the vehicle ECU database version as string.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static string GetVehicleEcuDatabaseVersionString(this SoftwareMetadataEeprom eeprom)
        => eeprom.CanMetadata.VehicleEcuDatabaseVersion.AsStringAndTrim();
}
