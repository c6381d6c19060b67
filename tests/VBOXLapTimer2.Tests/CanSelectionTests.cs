namespace VBOXLapTimer2.Tests;

using System.IO.Abstractions.TestingHelpers;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.DataSource;
using Racelogic.DataSource.CanFd;
using Racelogic.WPF.Controls.CAN;
using Racelogic.WPF.Controls.CAN.Controls;
using Racelogic.WPF.Controls.CAN.Controls.Explorer;
using Racelogic.WPF.Controls.CAN.Controls.SignalSelection;
using Racelogic.WPF.Controls.CAN.Controls.VehicleDatabase;
using Racelogic.WPF.Controls.CAN.Messages;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.EepromModelConverter;
using VBOXLapTimer2.Model;
using VBOXLapTimer2.Model.CAN;
using VBOXLapTimer2.WPF.MediatorService;
using VBOXLapTimer2.WPF.ViewModels.SettingsPages.CAN;

/// <summary>
/// The CAN selection: saved and loaded through the settings file, and the filters and the
/// auto-selector the CAN page sets up. The messenger is process-wide, so each test unregisters
/// what it made.
/// </summary>
[Collection("Messenger")]
public sealed class CanSelectionTests : IDisposable
{
    private readonly List<object> recipients = [];

    public void Dispose() => this.recipients.ForEach(WeakReferenceMessenger.Default.UnregisterAll);

    private T Track<T>(T recipient)
        where T : class
    {
        this.recipients.Add(recipient);
        return recipient;
    }

    private static CanFdFullSignal Signal(string name, int id, MultiplexorType type = MultiplexorType.None, bool fd = false) => new()
    {
        Name = name, Group = "Engine", Units = "rpm", Id = id, IsIdExtended = id > 0x7FF, Dlc = 8, StartBit = 16, Length = 12,
        IsSigned = true, IsBigEndian = true, Factor = 0.5f, Offset = -10, Minimum = -10, Maximum = 2037.5f, MultiplexorType = type,
        MultiplexorValue = type == MultiplexorType.Value ? 2 : null, IsFd = fd, ArePropertiesProtected = true,
    };

    private static TreeNodeModel Folder(string name, params TreeNodeModel[] children)
    {
        var folder = new TreeNodeModel { Name = name };
        children.ToList().ForEach(folder.Children.Add);
        return folder;
    }

    [Fact]
    public void SelectedSignalsComeBackFromTheFileWithoutTheCanFdOnes()
    {
        var fileSystem = new MockFileSystem();
        var crypto = new CryptographyHandler(new RandomWrapper());
        WpfMediatorService Service() => new(new DataAccessProviderWithCryptography(crypto), new DomainConverter(crypto), new SettingsModel(new CanSettings(new(), new())), fileSystem);
        CanFdFullSignal[] multiplexors = [Signal("Page", 0x120, MultiplexorType.Multiplexor) with { ArePropertiesProtected = false }, Signal("FdPage", 0x140, MultiplexorType.Multiplexor, fd: true)];
        CanFdFullSignal[] channels = [Signal("Oil", 0x120, MultiplexorType.Value) with { IsFloat = true, IsSigned = false }, Signal("Speed", 0x18FEF100) with { IsBigEndian = false }, Signal("FdSpeed", 0x150, fd: true)];
        var saving = Service();
        var synchroniser = new Synchroniser();
        this.Track(new CoordinatedSelectedSignalsViewModel(saving, synchroniser));
        foreach (var signal in multiplexors.Concat(channels))
        {
            WeakReferenceMessenger.Default.Send(SignalSelectionMessage.Create(CanSignalWrapper.Create(signal, CanSourceTypes.CustomDbc)));
        }

        synchroniser.SaveToDomain();
        saving.SaveAndRecordMetrics("/config.rlc", "SaveAs", encryptFile: true, encryptSignals: true);
        var loading = Service();
        var reloader = new Synchroniser();
        var loaded = this.Track(new CoordinatedSelectedSignalsViewModel(loading, reloader));
        Assert.True(loading.LoadFromFile("/config.rlc"));
        reloader.LoadFromDomain();

        Assert.Equal(multiplexors.Where(s => !s.IsFd), loaded.SelectedMultiplexors.Select(s => s.SourceSignal));
        Assert.Equal(channels.Where(s => !s.IsFd), loaded.SelectedSignals.Select(s => s.SourceSignal));
        Assert.All(loaded.SelectedSignals.Concat(loaded.SelectedMultiplexors), s => Assert.Equal(nameof(CanSourceTypes.CustomDbc), s.Source));
    }

    [Fact]
    public void MultiplexedSignalsAreDisabledWhileNoSlotIsLeftForTheirMultiplexor()
    {
        var explorer = new ExplorerControlViewModel();
        var picker = this.Track(new VehiclePickerViewModel());
        var selected = this.Track(new SelectedSignalsViewModel());
        var page = Signal("Page", 0x120, MultiplexorType.Multiplexor);
        selected.SelectedMultiplexors.Add(new(page, "CustomDbc", [], true));
        selected.SelectedMultiplexors.Add(new(Signal("Mode", 0x130, MultiplexorType.Multiplexor), "CustomDbc", [], true));
        _ = new MultiplexorLimitFilter(explorer, picker, selected, 2);
        SignalModel[] nodes =
        [
            new() { Signal = page },
            new() { Signal = Signal("Gear", 0x200, MultiplexorType.Multiplexor) },
            new() { Signal = Signal("GearOil", 0x200, MultiplexorType.MultiplexedSignal) },
            new() { Signal = Signal("PageOil", 0x120, MultiplexorType.MultiplexedSignal) },
            new() { Signal = Signal("Speed", 0x300) },
        ];
        explorer.SignalsCollection.Children.Add(Folder("Database", Folder("Engine", nodes)));
        picker.SelectedModel = new("Car", MultiplexorType.Standard, [Signal("Mux", 0x400, MultiplexorType.Multiplexor), Signal("Muxed", 0x400, MultiplexorType.MultiplexedSignal)]);

        Assert.Equal([true, false, false, true, true], nodes.Select(n => n.IsEnabled));
        Assert.Equal([true, false], picker.WrappedSignals.Select(w => w.IsEnabled));

        selected.SelectedMultiplexors.RemoveAt(1);

        Assert.All(nodes, n => Assert.True(n.IsEnabled));
        Assert.All(picker.WrappedSignals, w => Assert.True(w.IsEnabled));
    }

    [Fact]
    public void AnAddedDatabaseLosesItsCanFdSignalsAndTheGroupsTheyLeaveEmpty()
    {
        var explorer = new ExplorerControlViewModel();
        _ = new CanFdSignalFilter(explorer);
        var speed = new SignalModel { Signal = Signal("Speed", 0x100) };
        var undefined = new SignalModel { Name = "Undefined" };

        explorer.SignalsCollection.Children.Add(Folder(
            "Database",
            Folder("Engine", speed, new SignalModel { Signal = Signal("Rpm", 0x200, fd: true) }, undefined),
            Folder("Gearbox", new SignalModel { Signal = Signal("Gear", 0x300, fd: true) }),
            Folder("Empty")));

        var engine = Assert.Single(Assert.Single(explorer.SignalsCollection.Children).Children);
        Assert.Equal([speed, undefined], engine.Children);
    }

    [Theory]
    [InlineData(0, false, false, "Engine", "Custom/User/Engine/Boost")]
    [InlineData(0, false, false, " ", "Custom/User/Boost")]
    [InlineData(0, false, true, "Engine", "")]
    [InlineData(3, false, false, "Engine", "")]
    [InlineData(0, true, false, "Engine", "")]
    public void OnlyANewUserSignalIsSelectedWhenItsEditorCloses(long token, bool edited, bool discarded, string group, string path)
    {
        var selected = this.Track(new SelectedSignalsViewModel());
        this.Track(new UserSignalAutoSelector(null!, maximumSignals: 32, maximumMultiplexors: 2));
        var signal = Signal("Boost", 0x210) with { Group = group };

        WeakReferenceMessenger.Default.Send(HideSignalEditorMessage.Create(signal, token, edited ? signal : null, discarded ? new Dictionary<string, object> { ["Discard"] = true } : null));

        Assert.Equal(path, string.Join("/", selected.SelectedSignals.SelectMany(s => s.SignalPath)));
        Assert.All(selected.SelectedSignals, s => Assert.Equal(nameof(CanSourceTypes.Wizard), s.Source));
    }
}
