namespace VBOXLapTimer2.EepromModelConverter.Metadata;

using VBOXLapTimer2.CoreDomain.Model.CAN;
using VBOXLapTimer2.DataAccess.Model.Metadata;

/// <summary>
/// A flag byte counts as true only when it is exactly 1, so 2 or 0xFF read as false. Protection is
/// stored inverted, so an ArePropertiesUnprotected of 0 reads as protected. Standalone metadata
/// keeps only the source, multiplexor and encryption flags; group, protection and extended-ID are
/// dropped.
/// </summary>
public static class SignalMetadataConversion
{
    /// <summary>Converts the given byte array to the source string.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static string SourceAsString(this SignalMetadataEeprom eeprom)
        => eeprom.Source.AsStringAndTrim();

    /// <summary>Converts the given byte array to the group string.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static string GroupAsString(this SignalMetadataEeprom eeprom)
        => eeprom.Group.AsStringAndTrim();

    /// <summary>Converts the given byte array to a bool.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static bool IsMultiplexorAsBool(this SignalMetadataEeprom eeprom)
        => eeprom.IsMultiplexor == 1;

    /// <summary>Converts the given byte array to a bool.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static bool IsEncryptedAsBool(this SignalMetadataEeprom eeprom)
        => eeprom.IsEncrypted == 1;

    /// <summary>Converts the given byte array to a bool.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static bool ArePropertiesProtectedAsBool(this SignalMetadataEeprom eeprom)
        => eeprom.ArePropertiesUnprotected == 0;

    /// <summary>Converts the given byte array to a bool.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static bool IsIdExtendedAsBool(this SignalMetadataEeprom eeprom)
        => eeprom.IsIdExtended == 1;

    /// <summary>Converts the given byte array to standalone metadata.</summary>
    /// <param name="eeprom">The byte array to be converted.</param>
    public static StandaloneSignalMetadata ToStandaloneMetadata(this SignalMetadataEeprom eeprom)
        => new (eeprom.SourceAsString(), eeprom.IsMultiplexorAsBool(), eeprom.IsEncryptedAsBool());
}
