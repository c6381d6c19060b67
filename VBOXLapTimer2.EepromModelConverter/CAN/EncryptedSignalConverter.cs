namespace VBOXLapTimer2.EepromModelConverter.CAN;

using System.Buffers.Binary;
using System.Text;
using Racelogic.Core;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.DataAccess.Model.CAN;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.EepromModelConverter.Metadata;
using VBOXLapTimer2.MediatorService;
using VBOXLapTimer2.Model.CAN;

internal static class EncryptedSignalConverter
{
    /// <summary>
    /// The Extended ID bit (bit 31).
    /// Packed into the plaintext's <c>ID</c> u32, then unpacked back on decrypt.
    /// </summary>
    private const uint EXTENDED_ID_BIT = 0x8000_0000u;

    public static byte[] ToByteArray(this IUnencryptedCanSignal domain, ICryptographyHandler cryptoHandler) => StructureFunctions.StructureToByteArray(ToEncryptedEeprom(domain, cryptoHandler));

    public static EncryptedSignalEeprom ToEncryptedEeprom(this IUnencryptedCanSignal domain, ICryptographyHandler cryptoHandler)
    {
        // Only ID, DLC, flags, length, start bit and multiplexor type and value go through
        // encryption. Factor, offset, limits, name and units are stored as plain fields.
        var plaintext = BuildEncryptedPlaintext(domain);
        var (data1, data2, data3) = cryptoHandler.EncryptSignalFields(plaintext);

        // Name and units are UTF-8 encoded and then zero-padded or cut to their marshalled
        // lengths. A cut can split a multibyte character.
        return new EncryptedSignalEeprom(
            data1,
            domain.Factor,
            domain.Offset,
            data2,
            domain.Maximum,
            domain.Minimum,
            data3,
            ConversionHelperFunctions.FitToMarshaledArray<EncryptedSignalEeprom, byte>("name", Encoding.UTF8.GetBytes(domain.Name), 0, 0),
            ConversionHelperFunctions.FitToMarshaledArray<EncryptedSignalEeprom, byte>("units", Encoding.UTF8.GetBytes(domain.Units), 0, 0));
    }

    public static UnencryptedCanSignal ToDomain(this (EncryptedSignalEeprom eeprom, SignalMetadataEeprom meta) eeprom, ICryptographyHandler cryptoHandler)
    {
        // The plaintext must hold at least 13 bytes, or the slices below throw.
        var plaintext = cryptoHandler.DecryptSignalFields(
            eeprom.eeprom.Data1,
            eeprom.eeprom.Data2,
            eeprom.eeprom.Data3);

        return BuildDomainFromPlaintext(plaintext, eeprom.eeprom, eeprom.meta);
    }

    /// <summary>
    /// Packs the wire-relevant fields into the 16-byte plaintext that gets encrypted.
    /// u32 and float values are written little-endian.
    /// </summary>
    private static byte[] BuildEncryptedPlaintext(IUnencryptedCanSignal domain)
    {
        // ID is u32 on the wire; we reserve bit 31 as the Extended-ID flag, leaving
        // 31 bits for the address (CAN gives us 29 for the normal frame format,
        // J1939 29-bit IDs, etc.).
        uint packedId = (uint)(domain.ID & 0x7FFFFFFF);
        // Bit 31 carries the extended flag. For example, extended ID 0x18FEF100 packs as
        // 0x98FEF100.
        if (domain.IsIdExtended) packedId |= EXTENDED_ID_BIT;

        // Layout: bytes 0-3 hold the ID, 4 DLC, 5 flags, 6 length, 7 start bit, 8 multiplexor
        // type, 9-12 the multiplexor value as a float, and 13-15 are zero.
        var bytes = new byte[16];
        var span = bytes.AsSpan();

        BinaryPrimitives.WriteUInt32LittleEndian(span[0..4], packedId);
        bytes[4] = domain.DLC;
        // Only the low 8 bits of the flags fit in this byte.
        bytes[5] = (byte)domain.Flags;
        bytes[6] = domain.Length;
        bytes[7] = domain.StartBit;
        bytes[8] = MultiplexorTypeConverter.ToWireByte(domain.MultiplexorType);
        // MultiplexorValue is nullable in the domain (set only when MultiplexorType ==
        // Value); write zeros for the other branches so the wire bytes remain canonical.
        BinaryPrimitives.WriteSingleLittleEndian(span[9..13], domain.MultiplexorValue ?? 0f);

        // bytes[13..16] are left as 0.
        return bytes;
    }

    private static UnencryptedCanSignal BuildDomainFromPlaintext(
        byte[] plaintext,
        EncryptedSignalEeprom signal,
        SignalMetadataEeprom metadata)
    {
        var span = plaintext.AsSpan();

        uint rawId = BinaryPrimitives.ReadUInt32LittleEndian(span[0..4]);
        bool isIdExtended = (rawId & EXTENDED_ID_BIT) != 0;
        // Masking out bit 31 keeps the ID non-negative, and the extended flag is restored
        // separately.
        int id = (int)(rawId & 0x7FFFFFFF);

        byte dlc = plaintext[4];
        var flags = (UnencryptedSignalFlags)plaintext[5];
        byte length = plaintext[6];
        byte startBit = plaintext[7];
        var multiplexorType = MultiplexorTypeConverter.FromWireByte(plaintext[8]);
        float rawMultiplexorValue = BinaryPrimitives.ReadSingleLittleEndian(span[9..13]);

        // The multiplexor value is kept only for the Value type. Other types get null whatever
        // float is stored.
        return new UnencryptedCanSignal(
            flags,
            dlc,
            length,
            id,
            startBit,
            multiplexorType,
            multiplexorType == Racelogic.DataSource.MultiplexorType.Value ? rawMultiplexorValue : null,
            signal.Factor,
            signal.Offset,
            signal.Maximum,
            signal.Minimum,
            name: ICanSignalConversion.NameAsString(signal),
            group: metadata.GroupAsString(),
            units: ICanSignalConversion.UnitsAsString(signal),
            source: metadata.SourceAsString(),
            isMultiplexor: metadata.IsMultiplexorAsBool(),
            arePropertiesProtected: metadata.ArePropertiesProtectedAsBool(),
            isIdExtended: isIdExtended);
    }
}
