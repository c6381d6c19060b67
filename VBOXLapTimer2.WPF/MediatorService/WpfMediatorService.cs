/*
 * WPF-side mediator that holds the current settings model and exposes its parts. Loading replaces
 * the whole model, and saving writes the current one through the base class's byte conversion and
 * the injected file system. The part properties read the model on every call. Code that kept an
 * older BusSettings or CanSignalsSettings reference still points into the model that was replaced.
 */
namespace VBOXLapTimer2.WPF.MediatorService;

using System.IO.Abstractions;
using Racelogic.DataSource.Can;
using Racelogic.Licensing;
using VBOXLapTimer2.DataAccess;
using VBOXLapTimer2.EepromModelConverter;
using VBOXLapTimer2.MediatorService;
using VBOXLapTimer2.Model;
using VBOXLapTimer2.Model.CAN;
using VBOXLapTimer2.Model.GNSS;

public class WpfMediatorService : BaseMediatorService, IWpfMediatorService
{
    private readonly IFileSystem fileSystem;
    /// <summary>
    /// Not readonly, because ReplaceDomainModel and LoadFromFile swap in a new model.
    /// </summary>
    private SettingsModel settings;

    public WpfMediatorService(IDataAccessProviderWithCryptography dataAccessProvider, IDomainConverter converter, SettingsModel settings, IFileSystem fileSystem)
        : base(dataAccessProvider, converter)
    {
        this.settings = settings;
        this.fileSystem = fileSystem;
    }

    public LogModeSettings LogModeSettings => this.settings.LogModeSettings;

    public GnssSettings GnssSettings => this.settings.GnssSettings;

    public BusSettings BusSettings => this.settings.CanSettings.BusSettings;

    public CanSignalsSettings CanSignalsSettings => this.settings.CanSettings.ChannelSettings;

    public void ReplaceDomainModel() => this.settings = this.CreateNewDomainModel();

    /// <summary>
    /// Returns false, keeping the current settings, when the file can't be read. A file that is
    /// not a settings file loads as the default settings.
    /// </summary>
    public bool LoadFromFile(string path)
    {
        byte[] bytes;
        try
        {
            bytes = this.fileSystem.File.ReadAllBytes(path);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            return false;
        }

        this.settings = ((IMediatorService)this).LoadFromByteArray(bytes);
        return true;
    }

    public void SaveAndRecordMetrics(string path, string action, bool encryptFile, bool encryptSignals)
    {
        // The file is written before usage is logged, so if the write throws, nothing is pushed.
        this.fileSystem.File.WriteAllBytes(path, this.SaveToByteArray(this.settings, encryptFile, encryptSignals));
        SoftwareUsageLogger.Instance.Push(action, null);
    }
}
