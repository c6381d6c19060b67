namespace VBOXLapTimer2.EepromModelConverter.CAN;

using VBOXLapTimer2.DataAccess.Model.CAN;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.MediatorService;
using VBOXLapTimer2.Model.CAN;

internal static class ICanSignalConversion
{
    /// <summary>
    /// One signal slot, encrypted or in the clear, and its metadata. Every signal here has a known
    /// frame layout (<see cref="IUnencryptedCanSignal"/>).
    /// </summary>
    internal static (byte[] bytes, SignalMetadataEeprom meta) ToByteArrayPlusMetadata(ICanSignal signal, bool encryptSignals, ICryptographyHandler cryptoHandler)
    {
        var unencrypted = (IUnencryptedCanSignal)signal;
        var bytes = encryptSignals ? unencrypted.ToByteArray(cryptoHandler) : UnencryptedSignalConverter.ToByteArray(unencrypted);
        return (bytes, new SignalMetadataEeprom(signal.Source, signal.Group, signal.IsMultiplexor, encryptSignals, !signal.ArePropertiesProtected, unencrypted.IsIdExtended));
    }

    internal static string NameAsString(EncryptedSignalEeprom eeprom) => eeprom.Name.AsStringAndTrim();

    internal static string UnitsAsString(EncryptedSignalEeprom eeprom) => eeprom.Units.AsStringAndTrim();
}
