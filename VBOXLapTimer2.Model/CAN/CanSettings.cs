/*
 * CAN part of the settings model. The bus and signal settings are fixed at construction; the
 * vehicle database version starts empty and can be changed later.
 */
namespace VBOXLapTimer2.Model.CAN;

using Racelogic.DataSource.Can;

public class CanSettings
{
    public CanSettings(BusSettings busSettings, CanSignalsSettings channelSettings)
    {
        this.BusSettings = busSettings;
        this.ChannelSettings = channelSettings;
    }

    public BusSettings BusSettings { get; }

    public CanSignalsSettings ChannelSettings { get; }

    public string VehicleDatabaseVersion { get; set; } = string.Empty;
}
