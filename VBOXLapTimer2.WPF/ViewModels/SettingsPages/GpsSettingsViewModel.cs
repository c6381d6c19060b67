/*
 * Edits the GNSS local time offset by letting the user pick a system time zone. It registers
 * itself with the synchroniser, loads from the mediator's GnssSettings, and writes the chosen
 * zone's offset back when flushed.
 */
namespace VBOXLapTimer2.WPF.ViewModels.SettingsPages;

using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using VBOXLapTimer2.Model.GNSS;
using VBOXLapTimer2.WPF.MediatorService;

public class GpsSettingsViewModel : ObservableRecipient, IExternallyCoordinatedViewModel
{
    private readonly IWpfMediatorService _service;
    private GnssSettings _domainModel;
    private ReadOnlyCollection<System.TimeZoneInfo> availableTimeZones;
    private System.TimeZoneInfo timeZone;

    public GpsSettingsViewModel(IWpfMediatorService service, ISynchroniser synchroniser)
    {
        _service = service;
        synchroniser.RequestAdd(this);
        LoadFreshDomainModel();
    }

    public ReadOnlyCollection<System.TimeZoneInfo> AvailableTimeZones
    {
        get
        {
            if (availableTimeZones == null)
            {
                availableTimeZones = System.TimeZoneInfo.GetSystemTimeZones();
            }

            return availableTimeZones;
        }
    }

    public System.TimeZoneInfo TimeZone
    {
        get => timeZone;
        set => SetProperty(ref timeZone, value);
    }

    public void FlushToDomainModel()
    {
        // Only the zone's base offset is stored, so a daylight-saving adjustment is not part of
        // the saved value.
        _domainModel.LocalTimeOffset = TimeZone.BaseUtcOffset;
    }

    public void LoadFreshDomainModel()
    {
        _domainModel = _service.GnssSettings;
        // Several system zones can share an offset, and the first one in the system list is
        // chosen. First throws if no zone has exactly the stored offset.
        TimeZone = AvailableTimeZones.First(tz => tz.BaseUtcOffset == _domainModel.LocalTimeOffset);
    }
}
