/*
 * Wraps the TripleDESEncryption partial-key and signal routines, drawing all random key material
 * from the injected RandomWrapper. Payload encryption makes a random key of the requested length
 * and returns it with the ciphertext, so the caller must store that key to decrypt later. Signal
 * encryption turns one 16-byte block into three fields, two of them random, and decryption needs
 * all three.
 */
using System;
using Racelogic.Core;
using VBOXLapTimer2.MediatorService;
using static Racelogic.Core.TripleDESEncryption;

namespace VBOXLapTimer2.WPF.MediatorService;

public class CryptographyHandler : ICryptographyHandler
{
    private readonly RandomWrapper _random;

    public CryptographyHandler(RandomWrapper random)
    {
        _random = random;
    }

    public byte[] DecryptData(byte[] partialKey, byte[] data)
    {
        return new TripleDESEncryption().DecryptWithPartialKey(data, partialKey, System.Security.Cryptography.PaddingMode.None, UnitType.VBox);
    }

    public (byte[] encryptionKey, byte[] encryptedData) EncryptData(ushort partialKeyLength, byte[] data)
    {
        var encryptionKey = new byte[partialKeyLength];
        // The key is new random bytes on every call, so encrypting the same data twice gives
        // different keys and ciphertexts.
        _random.NextBytes(encryptionKey);
        var encryptor = new TripleDESEncryption();
        var encryptedData = encryptor.EncryptWithPartialKey(data, encryptionKey,
            System.Security.Cryptography.PaddingMode.None, UnitType.VBox);

        return (encryptionKey, encryptedData);
    }

    /// <summary>
    /// Encrypts one 16-byte signal block. The returned tuple matches the on-wire EEPROM fields.
    /// </summary>
    public (byte[] data1, byte[] data2, byte[] data3) EncryptSignalFields(byte[] plaintext)
    {
        // Null or any length other than 16 is rejected before any random bytes are drawn.
        if (plaintext == null || plaintext.Length != 16)
        {
            throw new ArgumentException("Encrypted signal plaintext must be exactly 16 bytes.", nameof(plaintext));
        }

        var data1 = new byte[4];
        // Redraws until the first byte is not 0xFF, so a returned data1 never starts with that
        // value.
        do
        {
            _random.NextBytes(data1);
        }
        while (data1[0] == 0xFF);

        var data3 = new byte[4];
        _random.NextBytes(data3);

        var encryptor = new TripleDESEncryption();
        var data2 = encryptor.EncryptRlcSignal(plaintext, data3, data1);
        return (data1, data2, data3);
    }

    /// <summary>
    /// Reverses <see cref="EncryptSignalFields"/> using the three metadata blocks from EEPROM.
    /// </summary>
    public byte[] DecryptSignalFields(byte[] data1, byte[] data2, byte[] data3)
    {
        // Arguments are passed in the same roles as in encryption: data2 is the ciphertext, with
        // data3 and data1 as the random inputs.
        return new TripleDESEncryption().DecryptRlcSignal(data2, data3, data1);
    }
}
