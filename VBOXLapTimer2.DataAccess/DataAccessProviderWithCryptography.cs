/*
 * Builds the on-file settings image from a data block and the software metadata, and parses such
 * an image back. Saving fits the serialized block to the RootEeprom.DataBlock length, optionally
 * encrypts it through the injected handler, then checksums the bytes exactly as stored. Loading
 * checks size, type, version and that checksum before any decryption, so for an encrypted file the
 * CRC covers the ciphertext. Only the data block can be encrypted; the software metadata is always
 * passed through as given.
 */
namespace VBOXLapTimer2.DataAccess;

using System.Runtime.InteropServices;
using Racelogic.Core;
using VBOXLapTimer2.DataAccess.Model;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.MediatorService;

/// <summary>
/// Wraps the data block in the settings file's header, encrypted or not, and reads it back.
/// </summary>
public class DataAccessProviderWithCryptography : IDataAccessProviderWithCryptography
{
    /// <summary>
    /// Written into every header and the only value loading accepts; a file with any other value
    /// fails with UnsupportedFileVersion.
    /// </summary>
    private const byte FileVersion = 1;

    /// <summary>
    /// Used only by the encrypt branch of CreateRootEeprom and the decrypt branch of loading; plain
    /// files never reach it.
    /// </summary>
    private readonly ICryptographyHandler _cryptoHandler;

    public DataAccessProviderWithCryptography(ICryptographyHandler cryptoHandler)
    {
        _cryptoHandler = cryptoHandler;
    }

    /// <summary>
    /// The data block is padded to whole 8-byte blocks; with encryptFile it is encrypted under a
    /// fresh partial key, else keyPart stays all zero, which marks the block as plain.
    /// </summary>
    public RootEeprom CreateRootEeprom(DataBlockEepromV1 dataBlock, SoftwareMetadataEeprom softwareMetadata, bool encryptFile)
    {
        // Sized to the marshalled length of RootEeprom.DataBlock, so the payload always fits the
        // fixed layout the reader expects.
        var plain = StructureFunctions.StructureToByteArray(dataBlock)
            .ToArrayAndPadOrTruncate(ConversionHelperFunctions.GetMarshalArrayLength<RootEeprom>(nameof(RootEeprom.DataBlock)), (byte)0);
        // In the plain branch the key part is four zero bytes and the payload is the fitted block
        // unchanged.
        var (key, payload) = encryptFile ? _cryptoHandler.EncryptData(4, plain) : (new byte[4], plain);
        return new RootEeprom
        {
            Header = new RaceLogicConfigHeaderEeprom
            {
                type = FileTypeEnum.VBoxLapTimerMk2,
                payLoadLength = (uint)payload.Length,
                fileVersion = FileVersion,
                payLoadVersion = [0, 0, 0, 0, 0, 1],
                payLoadChecksum = Crc(payload),
                keyPart = key,
                reserved = new byte[9],
            },
            DataBlock = payload,
            SoftwareMetadata = softwareMetadata,
        };
    }

    public (LoadingErrorCodes, RootEeprom?, object? dataBlock) LoadFromByteArrayAndDecode(byte[] bytes)
    {
        // A shorter input cannot fill the fixed layout; a longer one passes this check.
        if (bytes.Length < Marshal.SizeOf<RootEeprom>())
        {
            return (LoadingErrorCodes.FileTooShort, null, null);
        }

        var root = (RootEeprom)StructureFunctions.Create(bytes, typeof(RootEeprom));
        // Checks run in this order and only the first failure is reported: a file of the wrong
        // type that also has a bad checksum gives UnknownFileType.
        var error = root.Header.type != FileTypeEnum.VBoxLapTimerMk2 ? LoadingErrorCodes.UnknownFileType
            : root.Header.fileVersion != FileVersion ? LoadingErrorCodes.UnsupportedFileVersion
            : root.Header.payLoadChecksum != Crc(root.DataBlock) ? LoadingErrorCodes.ChecksumMismatch
            : LoadingErrorCodes.NoError;
        if (error != LoadingErrorCodes.NoError)
        {
            return (error, null, null);
        }

        // Whether to decrypt is decided only by whether keyPart has a nonzero byte.
        var block = root.Header.keyPart.Any(b => b != 0) ? _cryptoHandler.DecryptData(root.Header.keyPart, root.DataBlock) : root.DataBlock;
        // The block comes back boxed as object; callers cast it to DataBlockEepromV1.
        return (LoadingErrorCodes.NoError, root, StructureFunctions.Create(block, typeof(DataBlockEepromV1)));
    }

    /// <summary>
    /// Used for both writing and checking, so both sides compute it with the same parameters over
    /// the stored bytes.
    /// </summary>
    private static ushort Crc(byte[] payload) => (ushort)Checksum.Calculate([.. payload], (uint)payload.Length, 0x1021, 0);
}
