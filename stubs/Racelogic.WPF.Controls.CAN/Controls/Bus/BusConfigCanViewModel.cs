// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the CAN bus settings a bus control
// edits, with the rates it offers.
namespace Racelogic.WPF.Controls.CAN.Controls.Bus;

using CommunityToolkit.Mvvm.ComponentModel;
using Racelogic.WPF.Controls.CAN.Enums;

public interface IBusConfigCanViewModel
{
    bool Acknowledgement { get; set; }

    bool Termination { get; set; }

    FdRatesEnum SelectedBusRate { get; set; }

    bool? CanFdMode { get; set; }

    FdRatesEnum SelectedDataRate { get; set; }
}

public class BusConfigCanViewModel : ObservableObject, IBusConfigCanViewModel
{
    private bool acknowledgement;
    private bool termination;
    private FdRatesEnum selectedBusRate = FdRatesEnum.Rate500K;
    private bool? canFdMode = false;
    private FdRatesEnum selectedDataRate = FdRatesEnum.Rate2M;

    public IReadOnlyList<FdRatesEnum> BusRates { get; } = [FdRatesEnum.Rate125K, FdRatesEnum.Rate250K, FdRatesEnum.Rate500K, FdRatesEnum.Rate1M];

    public IReadOnlyList<FdRatesEnum> DataRates { get; } = [FdRatesEnum.Rate2M, FdRatesEnum.Rate4M, FdRatesEnum.Rate5M, FdRatesEnum.Rate8M];

    public bool Acknowledgement
    {
        get => acknowledgement;
        set => SetProperty(ref acknowledgement, value);
    }

    public bool Termination
    {
        get => termination;
        set => SetProperty(ref termination, value);
    }

    public FdRatesEnum SelectedBusRate
    {
        get => selectedBusRate;
        set => SetProperty(ref selectedBusRate, value);
    }

    public bool? CanFdMode
    {
        get => canFdMode;
        set => SetProperty(ref canFdMode, value);
    }

    public FdRatesEnum SelectedDataRate
    {
        get => selectedDataRate;
        set => SetProperty(ref selectedDataRate, value);
    }
}
