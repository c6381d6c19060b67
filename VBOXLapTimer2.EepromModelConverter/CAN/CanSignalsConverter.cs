namespace VBOXLapTimer2.EepromModelConverter.CAN;

using Racelogic.Core;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.DataAccess.Model.CAN;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.MediatorService;
using VBOXLapTimer2.Model.CAN;

internal static class CanSignalsConverter
{
    #region Eeprom to Domain

    /// <summary>
    /// This method returns the multiplexors and signals (res.) from the given eeprom data.
    /// As the given data consists of multiplexors and signals arrays, the arrays will be separated.
    /// For the multiplexors signals, an array of custom objects will be created.
    /// </summary>
    /// <param name="eeproms">
    /// The byte array containing all signals.<br />
    /// All multiplexors are positioned before the signals.
    /// </param>
    /// <param name="cryptoHandler">
    /// Handler used to decrypt the encrypted signals.
    /// </param>
    public static CanSignalsSettings ToDomain(this (byte[] eeproms, SignalMetadataEeprom[] metadatas) eeproms, ICryptographyHandler cryptoHandler)
    {
        var unencryptedSignals = new List<IUnencryptedCanSignal>();
        // Each slot is 121 bytes, the same size written for a null signal. Trailing bytes that do
        // not fill a whole slot are ignored.
        var signalBytesSize = 121;
        for (int i = 0; i < (eeproms.eeproms.Length / signalBytesSize); i++)
        {
            // gather the flag-byte, the pre __> explanation of why we need it is further down
            byte[] signalBytes = new byte[signalBytesSize];
            // Slot i pairs with metadata entry i, so the metadata array needs at least as many
            // entries as there are slots.
            Array.Copy(eeproms.eeproms, i * signalBytesSize, signalBytes, 0, signalBytesSize);

            // omit empty signals
            if (signalBytes.All(b => b == 0)) continue;

            // one of the multiplexor properties is a string.
            // its placed at the beginning of the struct -> thus 2 byte at the end are being
            // truncated when creating the structure via marshal
            // to counter this, a "dirty" flag is added. 0xFF marks it as used
            if (signalBytes[0] == 0xFF)
            {
                // __> this also means valid multiplexors HAVE to have a value that differs
                // __> from 0xFF
                if (!signalBytes.Skip(1).All(b => b == 0))
                {
                    // This is an unencrypted slot. A slot that holds 0xFF followed only by zeros
                    // counts as empty and is skipped.
                    unencryptedSignals.Add(((IUnencryptedSignalEeprom)StructureFunctions.Create(signalBytes, typeof(UnencryptedSignalEeprom)), eeproms.metadatas[i]).ToDomain());
                }
            }
            else
            {
                // Any slot that does not start with 0xFF and is not all zero is read as encrypted.
                var encrypted = (EncryptedSignalEeprom)StructureFunctions.Create(signalBytes, typeof(EncryptedSignalEeprom));
                unencryptedSignals.Add((encrypted, eeproms.metadatas[i]).ToDomain(cryptoHandler));
            }
        }

        // The split uses the metadata multiplexor flag, not whether the slot came from the
        // multiplexor or the signal region.
        return new CanSignalsSettings(
            unencryptedSignals.Where(sig => sig.IsMultiplexor).Cast<ICanSignal>().ToArray(),
            unencryptedSignals.Where(sig => !sig.IsMultiplexor).Cast<ICanSignal>().ToArray());
    }
    #endregion

    #region Domain to Eeprom

    /// <summary>
    /// Converts the given CAN signal settings to a byte array and metadata.
    /// </summary>
    /// <param name="signalsSettings">The signals to translate.</param>
    internal static (byte[], byte[], SignalMetadataEeprom[]) ToByteArrayWithMetadata(this CanSignalsSettings signalsSettings, bool encryptSignals, ICryptographyHandler cryptoHandler)
    {
        // Multiplexors are converted first, and their metadata is concatenated first, so reading
        // stays index-aligned.
        var multiplexorsWithMetadata = CreateEepromSignalsFromDomainSignals(signalsSettings.Multiplexors, encryptSignals, cryptoHandler);
        var signalsWithMetadata = CreateEepromSignalsFromDomainSignals(signalsSettings.Channels, encryptSignals, cryptoHandler);

        (byte[] array, SignalMetadataEeprom[] metadatas) toArrayAndList((List<(byte[], SignalMetadataEeprom)> listOfTuples, int size, int metadataCount) meta)
            => (meta.listOfTuples.SelectMany(x => x.Item1).ToArrayAndPadOrTruncate(meta.size, (byte)0), meta.listOfTuples.Select(x => x.Item2).ToArrayAndPadOrTruncate(meta.metadataCount, SignalMetadataEeprom.GetSignalPlaceholder()));
        // Bytes are zero-padded or truncated to the marshalled array length. Metadata is padded
        // with placeholders, or truncated, to 2 multiplexor and 32 signal entries, and any extras
        // are dropped.
        var mp = toArrayAndList((multiplexorsWithMetadata, ConversionHelperFunctions.GetMarshalArrayLength<CanEeprom>(nameof(CanEeprom.Multiplexors)), 2));
        var sg = toArrayAndList((signalsWithMetadata, ConversionHelperFunctions.GetMarshalArrayLength<CanEeprom>(nameof(CanEeprom.Signals)), 32));

        return (mp.array, sg.array, mp.metadatas.Concat(sg.metadatas).ToArray());
    }

    /// <summary>
    /// Converts the given CAN signal settings to a list of byte arrays and metadata.
    /// </summary>
    /// <param name="signals">The array of signals.</param>
    /// <param name="encryptSignals">See <see cref="ToByteArrayWithMetadata"/>.</param>
    private static List<(byte[], SignalMetadataEeprom)> CreateEepromSignalsFromDomainSignals(ICanSignal[] signals, bool encryptSignals, ICryptographyHandler cryptoHandler) => signals.Select(x => AsEepromSignal(x, encryptSignals, cryptoHandler)).ToList();

    /// <summary>
    /// A null signal becomes an all-zero slot, which the reader skips, plus a placeholder metadata
    /// entry.
    /// </summary>
    internal static (byte[] bytes, SignalMetadataEeprom meta) AsEepromSignal(ICanSignal? signal, bool encryptSignals, ICryptographyHandler cryptoHandler)
        => signal != null
        ? ICanSignalConversion.ToByteArrayPlusMetadata(signal, encryptSignals, cryptoHandler)
        : (new byte[121], SignalMetadataEeprom.GetSignalPlaceholder());
    #endregion
}
