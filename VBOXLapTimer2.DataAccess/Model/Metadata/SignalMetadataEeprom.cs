/*
 * On-file metadata for one CAN slot: two fixed 32-byte text fields and four flag bytes. Both
 * constructors go through the private one, which fits each string to its marshalled array. The
 * placeholder uses the same path, with 0xFF in every flag.
 */
namespace VBOXLapTimer2.DataAccess.Model.Metadata;

using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// What the file tells of a signal slot in the clear. Flags are 0 or 1; protection is stored
/// inverted. Equal when every byte is.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct SignalMetadataEeprom
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] Source;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] Group;

    public byte IsMultiplexor;

    public byte IsEncrypted;

    public byte ArePropertiesUnprotected;

    public byte IsIdExtended;

    public SignalMetadataEeprom(string source, string group, bool isMultiplexor, bool isEncrypted, bool arePropertiesUnprotected, bool isIdExtended)
        : this(source, group, Flag(isMultiplexor), Flag(isEncrypted), Flag(arePropertiesUnprotected), Flag(isIdExtended))
    {
    }

    /// <summary>
    /// Takes raw bytes, so that values other than 0 or 1, such as the placeholder's 0xFF, can be
    /// stored.
    /// </summary>
    private SignalMetadataEeprom(string source, string group, byte isMultiplexor, byte isEncrypted, byte arePropertiesUnprotected, byte isIdExtended)
    {
        Source = Fit(nameof(Source), source);
        Group = Fit(nameof(Group), group);
        (IsMultiplexor, IsEncrypted, ArePropertiesUnprotected, IsIdExtended) = (isMultiplexor, isEncrypted, arePropertiesUnprotected, isIdExtended);
    }

    /// <summary>Fills unused slots; its 0xFF flags keep it unequal to any real signal's metadata.</summary>
    public static SignalMetadataEeprom GetSignalPlaceholder() => new(string.Empty, string.Empty, 0xFF, 0xFF, 0xFF, 0xFF);

    /// <summary>
    /// Compares contents, because the byte arrays would otherwise compare by reference: two values
    /// built from ("A", "B", false, false, true, false) are equal even though each holds its own
    /// arrays.
    /// </summary>
    public override readonly bool Equals(object? obj)
        => obj is SignalMetadataEeprom other && Source.SequenceEqual(other.Source) && Group.SequenceEqual(other.Group)
            && (IsMultiplexor, IsEncrypted, ArePropertiesUnprotected, IsIdExtended) == (other.IsMultiplexor, other.IsEncrypted, other.ArePropertiesUnprotected, other.IsIdExtended);

    /// <summary>
    /// Mixes in the same contents that Equals compares, so equal values hash alike; AddBytes hashes
    /// the array bytes, not the array reference.
    /// </summary>
    public override readonly int GetHashCode()
    {
        var hash = new HashCode();
        hash.AddBytes(Source);
        hash.AddBytes(Group);
        hash.Add((IsMultiplexor, IsEncrypted, ArePropertiesUnprotected, IsIdExtended));
        return hash.ToHashCode();
    }

    private static byte Flag(bool value) => (byte)(value ? 1 : 0);

    /// <summary>
    /// UTF-8 bytes of the text, fitted to the marshalled length of the named field; callers pass
    /// nameof, so renaming a field keeps the lookup in step.
    /// </summary>
    private static byte[] Fit(string field, string text)
        => ConversionHelperFunctions.FitToMarshaledArray<SignalMetadataEeprom, byte>(field, Encoding.UTF8.GetBytes(text), 0, 0);
}
