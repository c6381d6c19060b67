/*
 * Checks the settings file when nothing is encrypted, so the converter and the provider are built
 * with null cryptography. DomainConverter turns a SettingsModel into a data block plus signal
 * metadata, and the provider wraps them in a root structure that StructureFunctions flattens to
 * bytes. LoadFromByteArrayAndDecode and CreateDomain take the same path back. Further tests damage
 * single bytes to get each loading error code, and check empty signal slots, baud-rate storage,
 * stand-alone metadata and software-version parsing.
 */
namespace VBOXLapTimer2.Tests;

using System.Text;
using Racelogic.Core;
using Racelogic.DataSource;
using Racelogic.DataSource.Can;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.DataAccess.Model.Metadata;
using VBOXLapTimer2.EepromModelConverter;
using VBOXLapTimer2.EepromModelConverter.CAN;
using VBOXLapTimer2.EepromModelConverter.Metadata;
using VBOXLapTimer2.Model;
using VBOXLapTimer2.Model.CAN;

/// <summary>
/// The settings file with plain signals and a plain data block, through the converter and the data
/// access provider.
/// </summary>
public class SettingsFileTests
{
    /// <summary>
    /// Two multiplexors, only one of them with protected properties, so the protect flag has to
    /// survive both ways.
    /// </summary>
    private static readonly ICanSignal[] Multiplexors =
    [
        Signal("Page", 0x120, MultiplexorType.Multiplexor, null, true, protect: false, extended: false),
        Signal("Mode", 0x130, MultiplexorType.Multiplexor, null, true, protect: true, extended: false),
    ];

    /// <summary>
    /// The channels cover a value-multiplexed signal (Oil under ID 0x120 with value 3), an extended
    /// 29-bit ID and a standard multiplexor type.
    /// </summary>
    private static readonly ICanSignal[] Channels =
    [
        Signal("Oil", 0x120, MultiplexorType.Value, 3f, false, protect: false, extended: false),
        Signal("Coolant", 0x18FEEE00, MultiplexorType.None, null, false, protect: true, extended: true),
        Signal("Speed", 0x200, MultiplexorType.Standard, null, false, protect: false, extended: false),
    ];

    /// <summary>
    /// Unlike a fixed helper, protect and extended are passed in for each signal. The units string
    /// holds a non-ASCII character, so the round trip also carries one.
    /// </summary>
    private static UnencryptedCanSignal Signal(string name, int id, MultiplexorType type, float? value, bool isMultiplexor, bool protect, bool extended) =>
        new(UnencryptedSignalFlags.Signed | UnencryptedSignalFlags.BigEndian, 8, 12, id, 4, type, value, 0.25f, -40f, 215f, -40f, name, "Engine", "°C", "VehicleFeatures", isMultiplexor, protect, extended);

    private static SettingsModel Model() =>
        new(new CanSettings(
            new BusSettings { BaudRate = 500000, Termination = true, Acknowledged = true, SupportsFlexibleDatarate = true, DataRate = 2000000 },
            new CanSignalsSettings(Multiplexors, Channels)));

    private static byte[] SaveWithoutEncryption(SettingsModel model)
    {
        // The second element is the signal metadata, which the root structure carries alongside
        // the data block.
        var (block, meta) = new DomainConverter(null).CreateEeproms(model, encryptSignals: false);
        return StructureFunctions.StructureToByteArray(new DataAccessProviderWithCryptography(null).CreateRootEeprom(block, meta, encryptFile: false));
    }

    /// <summary>
    /// Casts to IUnencryptedCanSignal, which throws if a loaded signal is of another kind. It packs
    /// the fields into a value tuple, whose equality compares member by member, so sequences of
    /// signals can be compared field by field.
    /// </summary>
    private static object Fields(ICanSignal signal)
    {
        var s = (IUnencryptedCanSignal)signal;
        return (s.Name, s.Group, s.Units, s.Source, s.IsMultiplexor, s.ArePropertiesProtected, s.Flags, s.DLC, s.Length, s.ID,
            s.IsIdExtended, s.StartBit, s.MultiplexorType, s.MultiplexorValue, s.Factor, s.Offset, s.Maximum, s.Minimum);
    }

    [Fact]
    public void PlainFileLoadsBackTheSameCanSettings()
    {
        var (error, root, block) = new DataAccessProviderWithCryptography(null).LoadFromByteArrayAndDecode(SaveWithoutEncryption(Model()));

        Assert.Equal(LoadingErrorCodes.NoError, error);
        // Root is a nullable struct, so its software metadata is reached through Value after the
        // no-error check.
        var loaded = new DomainConverter(null).CreateDomain(block, root!.Value.SoftwareMetadata).CanSettings;
        var bus = loaded.BusSettings;
        Assert.Equal((500000u, true, true, true, 2000000u), (bus.BaudRate, bus.Termination, bus.Acknowledged, bus.SupportsFlexibleDatarate, bus.DataRate));
        Assert.Equal(Multiplexors.Select(Fields), loaded.ChannelSettings.Multiplexors.Select(Fields));
        Assert.Equal(Channels.Select(Fields), loaded.ChannelSettings.Channels.Select(Fields));
    }

    [Theory]
    [InlineData("short", LoadingErrorCodes.FileTooShort)]
    [InlineData("foreign", LoadingErrorCodes.UnknownFileType)]
    [InlineData("version", LoadingErrorCodes.UnsupportedFileVersion)]
    [InlineData("corrupt", LoadingErrorCodes.ChecksumMismatch)]
    public void DamagedFileGivesAnErrorCode(string damage, LoadingErrorCodes expected)
    {
        // Each case damages a fresh copy of the file, so the cases don't affect one another.
        var bytes = SaveWithoutEncryption(Model());
        // The header holds the file type at byte 0 and the file version at byte 5; the data block
        // starts at byte 27.
        switch (damage)
        {
            // Dropping only the last byte is enough to give FileTooShort.
            case "short": bytes = bytes[..^1]; break;
            case "foreign": bytes[0] = 0; break;
            case "version": bytes[5] = 2; break;
            // Flipping the lowest bit of one byte 300 bytes into the data block keeps the length
            // and header intact, so only the checksum can catch it.
            case "corrupt": bytes[27 + 300] ^= 1; break;
        }

        var (error, root, block) = new DataAccessProviderWithCryptography(null).LoadFromByteArrayAndDecode(bytes);

        Assert.Equal(expected, error);
        // On any loading error, both the root and the block come back null, not half-filled.
        Assert.Null(root);
        Assert.Null(block);
    }

    [Fact]
    public void EmptyAndFlagOnlySlotsAreSkipped()
    {
        // Signal slots here are 121 bytes each. This one is all zeros except a first byte of 0xFF.
        var flagOnly = new byte[121];
        flagOnly[0] = 0xFF;
        var (real, meta) = ICanSignalConversion.ToByteArrayPlusMetadata(Channels[0], false, null);
        // Both skipped slots get placeholder metadata, so the three slots line up with three
        // metadata entries.
        var placeholder = SignalMetadataEeprom.GetSignalPlaceholder();

        // The slots are concatenated in order: an all-zero slot, the flag-only slot, then the real
        // Oil slot.
        var read = ((new byte[121]).Concat(flagOnly).Concat(real).ToArray(), new[] { placeholder, placeholder, meta }).ToDomain(null);

        // Neither skipped slot produces a signal, so the only result is Oil, a channel because its
        // multiplexor flag is false.
        Assert.Empty(read.Multiplexors);
        Assert.Equal("Oil", Assert.Single(read.Channels).Name);
    }

    [Fact]
    public void BaudRateIsKeptInWholeKilobits()
        => Assert.Equal(125000u, new BusSettings { BaudRate = 125500 }.ToEeprom().ToDomain().BaudRate);

    [Fact]
    public void StandaloneMetadataSkipsUnusedSlots()
    {
        var (_, meta) = new DomainConverter(null).CreateEeproms(Model(), encryptSignals: false);

        var standalone = meta.GetStandAloneSignalMetadatas();

        // Two multiplexors plus three channels make five, so no unused slot is counted.
        Assert.Equal(Multiplexors.Length + Channels.Length, standalone.Count);
        // Multiplexors come first, then channels, matching their order in the model.
        Assert.Equal(new[] { true, true, false, false, false }, standalone.Select(m => m.IsMultiplexor));
    }

    [Theory]
    [InlineData("1.2.3", "1.2.3")]
    [InlineData("", null)]
    [InlineData("garbage", null)]
    public void SoftwareVersionIsParsedOrNull(string stored, string? expected)
    {
        // The stored bytes are the UTF-8 text followed by four zero bytes. An empty string leaves
        // only the zeros.
        var meta = default(SoftwareMetadataEeprom) with { SoftwareVersion = Encoding.UTF8.GetBytes(stored).Concat(new byte[4]).ToArray() };

        Assert.Equal(expected, meta.GetSoftwareVersion()?.ToString());
    }
}
