using VBOXLapTimer2.WPF.Properties;

namespace VBOXLapTimer2.WPF.MediatorService;

internal class UpdateSettingsProvider : IUpdateSettingsProvider
{
    public bool CheckForUpdatesAutomatically
    {
        get => Settings.Default.CheckForUpdatesAutomatically; 
        // Setting the value only changes it in memory; Save must be called to persist it.
        set => Settings.Default.CheckForUpdatesAutomatically = value;
    }

    /// <summary>
    /// Save is used to ensure that these settings are persisted.
    /// This method should be called each and every time that A setting of this type is changed.
    /// </summary>
    public void Save() => Settings.Default.Save();
}
