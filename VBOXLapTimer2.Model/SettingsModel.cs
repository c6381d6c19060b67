namespace VBOXLapTimer2.Model;

using VBOXLapTimer2.Model.CAN;
using VBOXLapTimer2.Model.GNSS;

/// <summary>
/// The whole settings of the logger: logging mode, GNSS and CAN.
/// </summary>
public class SettingsModel
{
    public SettingsModel(LogModeSettings logModeSettings, GnssSettings gnssSettings, CanSettings canSettings)
    {
        this.LogModeSettings = logModeSettings;
        this.GnssSettings = gnssSettings;
        this.CanSettings = canSettings;
    }

    /// <summary>
    /// Only the CAN settings are stored in the settings file, so the others start at their defaults.
    /// </summary>
    public SettingsModel(CanSettings canSettings)
        : this(new LogModeSettings(), new GnssSettings(), canSettings)
    {
    }

    public LogModeSettings LogModeSettings { get; }

    public GnssSettings GnssSettings { get; }

    public CanSettings CanSettings { get; }
}
