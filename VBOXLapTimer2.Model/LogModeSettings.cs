/*
 * The logging mode and its thresholds as plain mutable properties; the enum has an automatic mode
 * and two manual override states.
 */
namespace VBOXLapTimer2.Model;

public enum LoggingModeDomainEnum
{
    Automatic,
    ManualOverideStop,
    ManualOverideResume,
}

public class LogModeSettings
{
    public LoggingModeDomainEnum SelectedLoggingMode { get; set; }

    public float StartLoggingSpeedThresholdKpH { get; set; }

    public uint StopLoggingStationaryDelaySeconds { get; set; }

    public bool ManualOverideDisabled { get; set; }
}
