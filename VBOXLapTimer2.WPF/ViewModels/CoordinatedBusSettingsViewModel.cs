/*
 * Copies CAN bus settings between this bus-configuration view model and the mediator service's
 * BusSettings, in both directions. The constructor registers the instance with the synchroniser.
 * That synchroniser later calls FlushToDomainModel to write the view state out and
 * LoadFreshDomainModel to read it back in.
 */
namespace VBOXLapTimer2.WPF.ViewModels;

using Racelogic.DataSource.Can;
using Racelogic.WPF.Controls.CAN.Controls.Bus;
using Racelogic.WPF.Controls.CAN.Enums;
using VBOXLapTimer2.WPF.MediatorService;

/// <summary>
/// A <see cref="BusConfigCanViewModel"/> that will be flushed to the domain model and loaded from the domain model through a coordinated mechanism.
/// </summary>
public class CoordinatedBusSettingsViewModel : BusConfigCanViewModel, IExternallyCoordinatedViewModel
{
    private readonly IWpfMediatorService service;

    public CoordinatedBusSettingsViewModel(IWpfMediatorService service, ISynchroniser synchroniser)
    {
        this.service = service;
        synchroniser.RequestAdd(this);
    }

    public void FlushToDomainModel()
    {
        this.service.BusSettings.Acknowledged = this.Acknowledgement;
        this.service.BusSettings.Termination = this.Termination;
        this.service.BusSettings.BaudRate = (uint)this.SelectedBusRate;
        // A null CanFdMode, meaning the mode is unset, is written as false.
        this.service.BusSettings.SupportsFlexibleDatarate = this.CanFdMode ?? false;
        this.service.BusSettings.DataRate = (uint)this.SelectedDataRate;
    }

    public void LoadFreshDomainModel()
    {
        var domain = this.service.BusSettings;
        this.Termination = domain.Termination;
        this.Acknowledgement = domain.Acknowledged;
        // Rates are converted by a numeric cast between uint and FdRatesEnum, so both sides rely
        // on the same numbering.
        this.SelectedBusRate = (FdRatesEnum)domain.BaudRate;
        this.CanFdMode = domain.SupportsFlexibleDatarate;
        this.SelectedDataRate = (FdRatesEnum)domain.DataRate;
    }
}
