// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the vehicle database picker. No
// vehicle database ships with these stand-ins, so it has no models of its own and reports an
// empty version; a model can still be chosen through SelectedModel.
namespace Racelogic.WPF.Controls.CAN.Controls.VehicleDatabase;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.CanPackage;
using Racelogic.DataSource;
using Racelogic.DataSource.CanFd;
using Racelogic.WPF.Controls.CAN.Messages;

/// <summary>A vehicle model, the kind of multiplexing its frames use and its signals.</summary>
public sealed record VehicleModel(string Name, MultiplexorType Multiplexing, IReadOnlyList<CanFdFullSignal> Signals);

public sealed class VehicleSignalWrapper(CanFdFullSignal signal) : ObservableObject, IVehicleSignalWrapperReadOnly
{
    private bool isSelected;
    private bool isEnabled = true;

    public CanFdFullSignal Signal { get; } = signal;

    public bool IsSelected
    {
        get => isSelected;
        set => SetProperty(ref isSelected, value);
    }

    public bool IsEnabled
    {
        get => isEnabled;
        set => SetProperty(ref isEnabled, value);
    }
}

public class VehiclePickerViewModel : ObservableObject
{
    private VehicleModel? selectedModel;

    public VehiclePickerViewModel()
    {
        WeakReferenceMessenger.Default.Register<VehiclePickerViewModel, QueryVehicleDbVersionMessage>(this, static (_, m) => m.Reply((string.Empty, string.Empty, string.Empty)));
        // With no database files to read again, a reload offers the chosen model's signals afresh.
        WeakReferenceMessenger.Default.Register<VehiclePickerViewModel, ReloadVehicleDbMessage>(this, static (r, _) => r.Offer());
    }

    /// <summary>The kinds of multiplexing offered; a model of another kind offers no signals. Empty offers every model's.</summary>
    public List<MultiplexorType> MultiplexorTypesFilter { get; set; } = [];

    public VehicleModel? SelectedModel
    {
        get => selectedModel;
        set
        {
            if (SetProperty(ref selectedModel, value))
            {
                Offer();
            }
        }
    }

    public IReadOnlyList<VehicleSignalWrapper> WrappedSignals { get; private set; } = [];

    private void Offer()
    {
        WrappedSignals = selectedModel is { } model && (MultiplexorTypesFilter.Count == 0 || MultiplexorTypesFilter.Contains(model.Multiplexing))
            ? model.Signals.Select(static s => new VehicleSignalWrapper(s)).ToList()
            : [];
        OnPropertyChanged(nameof(WrappedSignals));
    }
}
