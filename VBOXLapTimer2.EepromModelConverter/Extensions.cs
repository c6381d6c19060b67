using System.Text;

namespace VBOXLapTimer2.EepromModelConverter;

internal static class Extensions
{
    /// <summary>Converts a produced byte array to string after removing the trailing null characters.</summary>
    /// <param name="bytes">The given byte array.</param>
    internal static string AsStringAndTrim(this byte[] bytes)
        => Encoding.UTF8.GetString(bytes).TrimEnd('\0');
}
