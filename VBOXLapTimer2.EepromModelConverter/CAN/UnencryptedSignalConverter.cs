namespace VBOXLapTimer2.EepromModelConverter.CAN;

using System.Text;
using Racelogic.Core;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.DataAccess.Model.CAN;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.EepromModelConverter.Metadata;
using VBOXLapTimer2.Model.CAN;

/// <summary>
/// A signal slot stored in the clear. As in encrypted slots, only the low 8 bits of the flags are
/// kept and the multiplexor value only for the Value type; the extended-ID flag is in the metadata.
/// </summary>
internal static class UnencryptedSignalConverter
{
    /// <summary>
    /// The cast keeps only the low byte of the flags, so a Flags value of 0x103 is stored as 0x03.
    /// A null MultiplexorValue is stored as 0f. The literals "name" and "units" must match the
    /// private field names in UnencryptedSignalEeprom, which nameof cannot reach from here.
    /// </summary>
    internal static byte[] ToByteArray(IUnencryptedCanSignal domain)
        => StructureFunctions.StructureToByteArray(new UnencryptedSignalEeprom(
            domain.ID,
            domain.DLC,
            (byte)domain.Flags,
            domain.Length,
            domain.StartBit,
            MultiplexorTypeConverter.ToWireByte(domain.MultiplexorType),
            domain.MultiplexorValue ?? 0f,
            domain.Factor,
            domain.Offset,
            domain.Maximum,
            domain.Minimum,
            ConversionHelperFunctions.FitToMarshaledArray<UnencryptedSignalEeprom, byte>("name", Encoding.UTF8.GetBytes(domain.Name), 0, 0),
            ConversionHelperFunctions.FitToMarshaledArray<UnencryptedSignalEeprom, byte>("units", Encoding.UTF8.GetBytes(domain.Units), 0, 0)));

    internal static IUnencryptedCanSignal ToDomain(this (IUnencryptedSignalEeprom eeprom, SignalMetadataEeprom meta) slot)
    {
        var (eeprom, meta) = slot;
        // The multiplexor value is kept only when the decoded type is Value; under any other type,
        // a stored 3.5 comes back as null.
        var multiplexorType = MultiplexorTypeConverter.FromWireByte(eeprom.MultiplexorType);
        return new UnencryptedCanSignal(
            (UnencryptedSignalFlags)eeprom.Flags,
            eeprom.DLC,
            eeprom.Length,
            eeprom.ID,
            eeprom.StartBit,
            multiplexorType,
            multiplexorType == Racelogic.DataSource.MultiplexorType.Value ? eeprom.MultiplexorValue : null,
            eeprom.Factor,
            eeprom.Offset,
            eeprom.Maximum,
            eeprom.Minimum,
            name: eeprom.Name.AsStringAndTrim(),
            group: meta.GroupAsString(),
            units: eeprom.Units.AsStringAndTrim(),
            source: meta.SourceAsString(),
            isMultiplexor: meta.IsMultiplexorAsBool(),
            arePropertiesProtected: meta.ArePropertiesProtectedAsBool(),
            isIdExtended: meta.IsIdExtendedAsBool());
    }
}
