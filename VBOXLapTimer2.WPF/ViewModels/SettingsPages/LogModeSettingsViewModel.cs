/*
 * Presents the log mode settings for editing: logging mode, start speed threshold, stop delay and
 * the manual override flag. Values are copied from the mediator's LogModeSettings by
 * LoadFreshDomainModel, which also runs at construction. FlushToDomainModel writes them back into
 * that same object. The view model registers itself with the synchroniser as an externally
 * coordinated view model.
 */
namespace VBOXLapTimer2.WPF.ViewModels.SettingsPages;

using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using VBOXLapTimer2.Model;
using VBOXLapTimer2.WPF.MediatorService;

public class LogModeSettingsViewModel : ObservableRecipient, IExternallyCoordinatedViewModel
{
    private readonly IWpfMediatorService _service;
    private LogModeSettings _domainModel;

    public bool manualOverideDisabled;
    public float maximumStartLoggingSpeedThreshold;
    public uint maximumStopLoggingStationaryDelay;
    private LoggingModeDomainEnum selectedLoggingMode;
    public float startLoggingSpeedThreshold;
    public uint stopLoggingStationaryDelay;

    public LogModeSettingsViewModel(IWpfMediatorService service, ISynchroniser synchroniser)
    {
        _service = service;
        synchroniser.RequestAdd(this);

        // The fixed list of the three modes on offer. LoadFreshDomainModel requires the stored
        // mode to be one of them.
        AvailableLoggingModes = new List<LoggingModeDomainEnum> { LoggingModeDomainEnum.Automatic, LoggingModeDomainEnum.ManualOverideStop, LoggingModeDomainEnum.ManualOverideResume }.AsReadOnly();

        // Chained assignment: 999u goes to the delay maximum, and the same value, converted to
        // float, goes to the speed maximum. Both have private setters and are set only here.
        MaximumStartLoggingSpeedThreshold = MaximumStopLoggingStationaryDelay = 999u;

        LoadFreshDomainModel();
    }

    public ReadOnlyCollection<LoggingModeDomainEnum> AvailableLoggingModes { get; }

    public LoggingModeDomainEnum SelectedLoggingMode
    {
        get => selectedLoggingMode;
        set => SetProperty(ref selectedLoggingMode, value);
    }

    public float StartLoggingSpeedThreshold
    {
        get => startLoggingSpeedThreshold;
        set => SetProperty(ref startLoggingSpeedThreshold, value);
    }

    public float MaximumStartLoggingSpeedThreshold
    {
        get => maximumStartLoggingSpeedThreshold;
        private set => SetProperty(ref maximumStartLoggingSpeedThreshold, value);
    }

    public uint StopLoggingStationaryDelay
    {
        get => stopLoggingStationaryDelay;
        set => SetProperty(ref stopLoggingStationaryDelay, value);
    }

    public uint MaximumStopLoggingStationaryDelay
    {
        get => maximumStopLoggingStationaryDelay;
        private set => SetProperty(ref maximumStopLoggingStationaryDelay, value);
    }

    public bool ManualOverideDisabled
    {
        get => manualOverideDisabled;
        set => SetProperty(ref manualOverideDisabled, value);
    }

    public void LoadFreshDomainModel()
    {
        _domainModel = _service.LogModeSettings;
        // First throws if the stored mode is not in AvailableLoggingModes, so a mode outside these
        // three cannot be loaded.
        SelectedLoggingMode = AvailableLoggingModes.First(x => x.Equals(_domainModel.SelectedLoggingMode));
        StartLoggingSpeedThreshold = _domainModel.StartLoggingSpeedThresholdKpH;
        StopLoggingStationaryDelay = _domainModel.StopLoggingStationaryDelaySeconds;
        ManualOverideDisabled = _domainModel.ManualOverideDisabled;
    }

    /// <summary>
    /// Writes the backing fields into the domain object held since the last load. Edits reach that
    /// object only when this runs.
    /// </summary>
    public void FlushToDomainModel()
    {
        _domainModel.SelectedLoggingMode = selectedLoggingMode;
        _domainModel.StartLoggingSpeedThresholdKpH = startLoggingSpeedThreshold;
        _domainModel.StopLoggingStationaryDelaySeconds = stopLoggingStationaryDelay;
        _domainModel.ManualOverideDisabled = manualOverideDisabled;
    }
}
