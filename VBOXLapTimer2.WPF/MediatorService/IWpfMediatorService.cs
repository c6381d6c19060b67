namespace VBOXLapTimer2.WPF.MediatorService;

using Racelogic.DataSource.Can;
using VBOXLapTimer2.Model;
using VBOXLapTimer2.Model.CAN;
using VBOXLapTimer2.Model.GNSS;

/// <summary>
/// Holds the settings being edited and loads and saves them as a settings file.
/// </summary>
public interface IWpfMediatorService
{
    LogModeSettings LogModeSettings { get; }

    GnssSettings GnssSettings { get; }

    BusSettings BusSettings { get; }

    CanSignalsSettings CanSignalsSettings { get; }

    void ReplaceDomainModel();

    bool LoadFromFile(string path);

    void SaveAndRecordMetrics(string path, string action, bool encryptFile, bool encryptSignals);
}
