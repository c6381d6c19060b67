namespace VBOXLapTimer2.MediatorService;

/// <summary>
/// Encrypts the settings file's data block and the fields of a protected CAN signal.
/// </summary>
public interface ICryptographyHandler
{
    byte[] DecryptData(byte[] partialKey, byte[] data);

    (byte[] encryptionKey, byte[] encryptedData) EncryptData(ushort partialKeyLength, byte[] data);

    (byte[] data1, byte[] data2, byte[] data3) EncryptSignalFields(byte[] plaintext);

    byte[] DecryptSignalFields(byte[] data1, byte[] data2, byte[] data3);
}
