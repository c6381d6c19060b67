/*
 * Tests the mediator service with the real cryptography handler, data access provider and domain
 * converter, all working on an in-memory mock file system. A file saved by one service is loaded
 * by a fresh service built from an empty model, so any value read back can only have come from the
 * file. Settings pages share a Synchroniser: LoadFromDomain copies the service's values into the
 * pages, and SaveToDomain writes page edits back. Pages must be flushed before a save for their
 * edits to reach the file. One test calls a private method of SaveToSdViewModel through
 * reflection, and a theory checks the length rule for signal encryption.
 */
namespace VBOXLapTimer2.Tests;

using System.IO.Abstractions.TestingHelpers;
using System.Reflection;
using Racelogic.DataSource;
using Racelogic.DataSource.Can;
using Racelogic.Utilities;
using Racelogic.WPF.Controls.CAN.Enums;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.EepromModelConverter;
using VBOXLapTimer2.Model;
using VBOXLapTimer2.Model.CAN;
using VBOXLapTimer2.Model.GNSS;
using VBOXLapTimer2.WPF.MediatorService;
using VBOXLapTimer2.WPF.ViewModels;
using VBOXLapTimer2.WPF.ViewModels.SettingsPages;

/// <summary>
/// The file jobs, through the program's own classes joined as App.SetUpIoc joins them.
/// </summary>
public class MediatorServiceTests
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so each test starts with an empty
    /// file system. Every service created within one test shares this one, which is how a file
    /// saved by one service is found by another.
    /// </summary>
    private readonly MockFileSystem fileSystem = new();

    /// <summary>
    /// Each call builds a new cryptography handler and gives it to both the provider and the
    /// converter. The model passed in is the service's starting state.
    /// </summary>
    private WpfMediatorService CreateService(SettingsModel model)
    {
        var crypto = new CryptographyHandler(new RandomWrapper());
        return new WpfMediatorService(new DataAccessProviderWithCryptography(crypto), new DomainConverter(crypto), model, this.fileSystem);
    }

    /// <summary>
    /// Uses default-constructed bus settings and default-constructed signal settings, so nothing
    /// loaded later can be mistaken for a starting value.
    /// </summary>
    private static SettingsModel EmptyModel() => new(new CanSettings(new(), new()));

    /// <summary>
    /// Only the name, ID, multiplexor type, multiplexor value and multiplexor flag vary; the
    /// layout, scaling and text fields are fixed. The last argument marks IDs above 0x7FF, the
    /// largest 11-bit CAN identifier, as extended, so 0x18FEEE00 is extended and 0x120 is standard.
    /// </summary>
    private static UnencryptedCanSignal Signal(string name, int id, MultiplexorType type, float? value, bool isMultiplexor) =>
        new(UnencryptedSignalFlags.Signed | UnencryptedSignalFlags.BigEndian, 8, 12, id, 4, type, value, 0.25f, -40f, 215f, -40f, name, "Engine", "degC", "VehicleFeatures", isMultiplexor, true, id > 0x7FF);

    [Fact]
    public void EncryptedFileLoadsBackTheSameCanSettings()
    {
        var bus = new BusSettings { BaudRate = 250000, Termination = true, Acknowledged = true, SupportsFlexibleDatarate = true, DataRate = 4000000 };
        // Oil, defined on the next line, shares ID 0x120 with the Page multiplexor and carries
        // multiplexor value 3, so the file must keep that pairing.
        var multiplexors = new ICanSignal[] { Signal("Page", 0x120, MultiplexorType.Multiplexor, null, true), Signal("Mode", 0x130, MultiplexorType.Multiplexor, null, true) };
        var channels = new ICanSignal[] { Signal("Coolant", 0x18FEEE00, MultiplexorType.None, null, false), Signal("Oil", 0x120, MultiplexorType.Value, 3f, false) };
        // Both the file and the signals are encrypted, so loading has to undo both layers.
        this.CreateService(new SettingsModel(new CanSettings(bus, new CanSignalsSettings(multiplexors, channels))))
            .SaveAndRecordMetrics("/config.rlc", "SaveAs", encryptFile: true, encryptSignals: true);

        var service = this.CreateService(EmptyModel());
        Assert.True(service.LoadFromFile("/config.rlc"));

        // A strict equivalence fails on any extra or missing member, not only on differing values.
        Assert.Equivalent(bus, service.BusSettings, strict: true);
        Assert.Equivalent(multiplexors, service.CanSignalsSettings.Multiplexors, strict: true);
        Assert.Equivalent(channels, service.CanSignalsSettings.Channels, strict: true);
    }

    [Fact]
    public void UnreadableFileKeepsTheSettingsAndForeignFileGivesTheDefaults()
    {
        // The service starts with exactly one channel, so the following check can show that a
        // failed load leaves it in place.
        var service = this.CreateService(new SettingsModel(new CanSettings(new(), new([], [Signal("Oil", 0x120, MultiplexorType.None, null, false)]))));

        // The missing file makes LoadFromFile return false without touching the current settings.
        Assert.False(service.LoadFromFile("/missing.rlc"));
        Assert.Single(service.CanSignalsSettings.Channels);

        // A 5000-byte file of one repeated byte, which isn't a settings file. The service still
        // reports success for it, but the settings become the defaults: no channels and a default
        // BusSettings.
        this.fileSystem.AddFile("/foreign.rlc", new MockFileData(Enumerable.Repeat((byte)0x5A, 5000).ToArray()));
        Assert.True(service.LoadFromFile("/foreign.rlc"));
        Assert.Empty(service.CanSignalsSettings.Channels);
        Assert.Equivalent(new BusSettings(), service.BusSettings, strict: true);
    }

    [Fact]
    public void ClearingPutsTheDefaultsBackIntoThePages()
    {
        // Every value here is chosen to differ from the defaults, so the assertions can only pass
        // if the defaults were really put back.
        var logModeSettings = new LogModeSettings { SelectedLoggingMode = LoggingModeDomainEnum.ManualOverideResume, StartLoggingSpeedThresholdKpH = 30, StopLoggingStationaryDelaySeconds = 10, ManualOverideDisabled = true };
        var bus = new BusSettings { BaudRate = 1000000, Termination = true, Acknowledged = true, DataRate = 5000000 };
        var service = this.CreateService(new SettingsModel(logModeSettings, new GnssSettings { LocalTimeOffset = TimeSpan.FromHours(1) }, new CanSettings(bus, new())));
        var synchroniser = new Synchroniser();
        var logMode = new LogModeSettingsViewModel(service, synchroniser);
        var gps = new GpsSettingsViewModel(service, synchroniser);
        var busViewModel = new CoordinatedBusSettingsViewModel(service, synchroniser);
        // The three pages were built with this synchroniser, and this first load fills them with
        // the non-default values.
        synchroniser.LoadFromDomain();

        // ReplaceDomainModel swaps in the defaults in the service only. The pages keep their old
        // values until the second LoadFromDomain.
        service.ReplaceDomainModel();
        synchroniser.LoadFromDomain();

        // A fresh default model serves as the expected values, so the test doesn't hard-code them.
        var defaults = service.CreateNewDomainModel();
        Assert.Equal(defaults.LogModeSettings.SelectedLoggingMode, logMode.SelectedLoggingMode);
        Assert.Equal(defaults.LogModeSettings.StartLoggingSpeedThresholdKpH, logMode.StartLoggingSpeedThreshold);
        Assert.Equal(defaults.LogModeSettings.StopLoggingStationaryDelaySeconds, logMode.StopLoggingStationaryDelay);
        Assert.Equal(defaults.LogModeSettings.ManualOverideDisabled, logMode.ManualOverideDisabled);
        Assert.Equal(defaults.GnssSettings.LocalTimeOffset, gps.TimeZone.BaseUtcOffset);
        var defaultBus = defaults.CanSettings.BusSettings;
        // Bus rates are cast to FdRatesEnum, so the enum's values are the bit rates themselves,
        // for example 125000.
        Assert.Equal((FdRatesEnum)defaultBus.BaudRate, busViewModel.SelectedBusRate);
        Assert.Equal((FdRatesEnum)defaultBus.DataRate, busViewModel.SelectedDataRate);
        Assert.Equal(defaultBus.Termination, busViewModel.Termination);
        Assert.Equal(defaultBus.Acknowledged, busViewModel.Acknowledgement);
    }

    [Fact]
    public void SavingFlushesThePagesEdits()
    {
        var service = this.CreateService(EmptyModel());
        var synchroniser = new Synchroniser();
        // These edits stay in the pages until SaveToDomain is called, so the save below would not
        // include them if that call were skipped.
        var logMode = new LogModeSettingsViewModel(service, synchroniser)
        {
            SelectedLoggingMode = LoggingModeDomainEnum.ManualOverideStop,
            StartLoggingSpeedThreshold = 25,
            StopLoggingStationaryDelay = 5,
            ManualOverideDisabled = true,
        };
        var gps = new GpsSettingsViewModel(service, synchroniser);
        // Picks the first available zone whose base offset is two hours. The test only needs the
        // offset, not a particular zone.
        gps.TimeZone = gps.AvailableTimeZones.First(zone => zone.BaseUtcOffset == TimeSpan.FromHours(2));
        // CanFdMode on the page becomes SupportsFlexibleDatarate in the saved bus settings, as the
        // last assertion shows.
        _ = new CoordinatedBusSettingsViewModel(service, synchroniser)
        {
            SelectedBusRate = (FdRatesEnum)125000,
            Termination = true,
            Acknowledgement = true,
            CanFdMode = true,
            SelectedDataRate = (FdRatesEnum)8000000,
        };

        synchroniser.SaveToDomain();
        service.SaveAndRecordMetrics("/config.rlc", "SaveToSd", true, true);

        Assert.Equivalent(new LogModeSettings { SelectedLoggingMode = LoggingModeDomainEnum.ManualOverideStop, StartLoggingSpeedThresholdKpH = 25, StopLoggingStationaryDelaySeconds = 5, ManualOverideDisabled = true }, service.LogModeSettings, strict: true);
        Assert.Equal(TimeSpan.FromHours(2), service.GnssSettings.LocalTimeOffset);
        // Bus settings are checked after reading the file with a fresh service, while log mode and
        // GNSS are checked on the saving service itself.
        var loaded = this.CreateService(EmptyModel());
        loaded.LoadFromFile("/config.rlc");
        Assert.Equivalent(new BusSettings { BaudRate = 125000, Termination = true, Acknowledged = true, SupportsFlexibleDatarate = true, DataRate = 8000000 }, loaded.BusSettings, strict: true);
    }

    [Fact]
    public void LoadedBusSettingsAreSavedUnchanged()
    {
        // A local function gives a new instance on each call, so the expected value is never the
        // same object as the stored one.
        static BusSettings Bus() => new() { BaudRate = 250000, Termination = true, Acknowledged = true, SupportsFlexibleDatarate = true, DataRate = 4000000 };
        var service = this.CreateService(new SettingsModel(new CanSettings(Bus(), new())));
        var synchroniser = new Synchroniser();
        _ = new CoordinatedBusSettingsViewModel(service, synchroniser);

        // A load followed by a save with no edits must leave every field intact, including the
        // 4000000 data rate and the flexible data-rate flag.
        synchroniser.LoadFromDomain();
        synchroniser.SaveToDomain();

        Assert.Equivalent(Bus(), service.BusSettings, strict: true);
    }

    [Fact]
    public void SaveToSdReportsAnOldFileItCannotMoveOffTheCard()
    {
        // Save itself shows WPF message boxes, so the move it starts with is called directly.
        this.fileSystem.AddFile("/config.rlc", new MockFileData([1]) { Attributes = FileAttributes.ReadOnly });
        // The dependencies this method doesn't use are passed as null.
        var saveToSd = new SaveToSdViewModel(null, null, this.fileSystem, null, new USBDeviceConnectionChangedNotifier(new USBDeviceWatcher()));
        var moveOldFiles = typeof(SaveToSdViewModel).GetMethod("HandleOldConfigFiles", BindingFlags.NonPublic | BindingFlags.Instance)!;

        // The old config file is read-only, so the move fails: the method returns false and the
        // file is still on the card.
        Assert.False((bool)moveOldFiles.Invoke(saveToSd, [this.fileSystem.DriveInfo.New("/"), new[] { "/config.rlc" }])!);
        Assert.True(this.fileSystem.File.Exists("/config.rlc"));
    }

    [Theory]
    [InlineData(null)]
    [InlineData(15)]
    [InlineData(17)]
    public void SignalEncryptionRefusesAPlaintextThatIsNot16Bytes(int? length)
    {
        var handler = new CryptographyHandler(new RandomWrapper());
        // Null, 15 bytes and 17 bytes each throw ArgumentException. That is a missing array, one
        // byte short of 16 and one byte past it.
        Assert.Throws<ArgumentException>(() => handler.EncryptSignalFields(length is int n ? new byte[n] : null));
    }
}
