// Stand-in for the maker's Racelogic.Core library: real Triple-DES (CBC). The device's keys are unknown, so key
// and IV come from SHA-256 over a fixed key of this stand-in and the partial key (or data1 + data3): files
// round-trip in this program but are not the device's.
using System.Security.Cryptography;

namespace Racelogic.Core;

public class TripleDESEncryption
{
    private static readonly byte[] OwnKey = "stand-in Triple-DES key"u8.ToArray();

    public enum UnitType
    {
        VBox,
    }

    public byte[] EncryptWithPartialKey(byte[] data, byte[] partialKey, PaddingMode paddingMode, UnitType unitType)
        => Run([(byte)unitType, .. partialKey], (des, iv) => des.EncryptCbc(data, iv, paddingMode));

    public byte[] DecryptWithPartialKey(byte[] data, byte[] partialKey, PaddingMode paddingMode, UnitType unitType)
        => Run([(byte)unitType, .. partialKey], (des, iv) => des.DecryptCbc(data, iv, paddingMode));

    public byte[] EncryptRlcSignal(byte[] plaintext, byte[] data3, byte[] data1)
        => Run([.. data1, .. data3], (des, iv) => des.EncryptCbc(plaintext, iv, PaddingMode.None));

    public byte[] DecryptRlcSignal(byte[] data2, byte[] data3, byte[] data1)
        => Run([.. data1, .. data3], (des, iv) => des.DecryptCbc(data2, iv, PaddingMode.None));

    private static byte[] Run(byte[] keyPart, Func<TripleDES, byte[], byte[]> work)
    {
        byte[] hash = SHA256.HashData([.. OwnKey, .. keyPart]);
        using var des = TripleDES.Create();
        des.Key = hash[..24];
        return work(des, hash[24..]);
    }
}
