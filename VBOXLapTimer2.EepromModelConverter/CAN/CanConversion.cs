/*
 * Converts CAN settings to the CAN EEPROM struct plus its metadata block and back. Bus fields go
 * through the bus conversion and signals through the signal converter.
 */
namespace VBOXLapTimer2.EepromModelConverter.CAN;

using System.Linq;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.DataAccess.Model.CAN;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.MediatorService;
using VBOXLapTimer2.Model.CAN;

internal static class CanConversion
{
    internal static (CanEeprom, CanMetadataEeprom) ToEepromWithMetadata(this CanSettings domain, bool encryptSignals, ICryptographyHandler cryptoHandler)
    {
        // The signal conversion returns multiplexor bytes and channel bytes as separate arrays,
        // but only one combined metadata array.
        var (multiplexorBytes, signalBytes, metadatas) = domain.ChannelSettings.ToByteArrayWithMetadata(encryptSignals, cryptoHandler);
        return (
            new CanEeprom(
                domain.BusSettings.ToEeprom(),
                new byte[ConversionHelperFunctions.GetMarshalArrayLength<CanEeprom>(nameof(CanEeprom.Reserved))],
                multiplexorBytes,
                signalBytes),
            new CanMetadataEeprom(metadatas, domain.VehicleDatabaseVersion));
    }

    /// <summary>
    /// Multiplexors are placed before signals because the signal decoder walks one byte stream and
    /// indexes metadata by the same slot order.
    /// </summary>
    internal static CanSettings ToDomain(this (CanEeprom canEeprom, CanMetadataEeprom canMetadataEeprom) eeproms, ICryptographyHandler cryptoHandler)
        => new(
            eeproms.canEeprom.Bus.ToDomain(),
            (eeproms.canEeprom.Multiplexors.Concat(eeproms.canEeprom.Signals).ToArray(), eeproms.canMetadataEeprom.SignalMetadatas)
            .ToDomain(cryptoHandler));
}
