/*
 * Fills buffers with cryptographically strong random bytes from one RandomNumberGenerator created
 * per instance.
 */
using System.Security.Cryptography;

namespace VBOXLapTimer2.WPF.MediatorService;

public class RandomWrapper
{
    private readonly RandomNumberGenerator _random;

    public RandomWrapper()
    {
        _random = RandomNumberGenerator.Create();
    }

    public void NextBytes(byte[] buffer)
    {
        _random.GetBytes(buffer);
    }
}
