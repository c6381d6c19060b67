/*
 * Backs the main window's settings-file and application commands, each created on first access and
 * then reused from its field. Clearing and loading replace or refill the mediator service's domain
 * model, then have the synchroniser push it into the registered view models. Saving goes the other
 * way: the synchroniser first flushes the view models into the domain model, then a message asks
 * for the matching save dialog.
 */
namespace VBOXLapTimer2.WPF.ViewModels;

using Racelogic.Utilities;
using Racelogic.WPF.Controls.CAN.Messages;
using VBOXLapTimer2.WPF.Messaging;
using VBOXLapTimer2.WPF.MediatorService;
using VBOXLapTimer2.WPF.Properties;

public class MainViewModel : ObservableRecipient
{
    private readonly IDialogService _dialogService;
    private readonly IFileSelectionWrapperFactory _fileSelectionWrapperFactory;
    private readonly IRLLogger _logger;
    private readonly IWpfMediatorService _service;
    private readonly ISynchroniser _synchroniser;
    private IUpdateController _updateController;
    private IRelayCommand? clearSettingsCommand;
    private IRelayCommand? exitApplicationCommand;
    private IRelayCommand? loadFromFileCommand;
    private IRelayCommand? saveToFileCommand;
    private IRelayCommand? saveToSDCardCommand;

    public MainViewModel(IWpfMediatorService service, ISynchroniser synchroniser, IUpdateController updateController, IRLLogger logger, IFileSelectionWrapperFactory fileSelectionWrapperFactory, IDialogService dialogService)
    {
        (_synchroniser, _service, _updateController, _logger, _fileSelectionWrapperFactory, _dialogService) = (synchroniser, service, updateController, logger, fileSelectionWrapperFactory, dialogService);
    }

    #region Commands

    public IRelayCommand ClearSettingsCommand => this.clearSettingsCommand ??= new RelayCommand(this.ClearSettings);

    public IRelayCommand LoadFromFileCommand => this.loadFromFileCommand ??= new RelayCommand(this.LoadFromFile, this.CanLoadFromFile);

    public IRelayCommand SaveToFileCommand => this.saveToFileCommand ??= new RelayCommand(this.SaveToFile, this.CanSaveToFile);

    public IRelayCommand SaveToSdCardCommand => this.saveToSDCardCommand ??= new RelayCommand(this.SaveToSdCard, this.CanSaveToSDCard);

    public IRelayCommand ExitApplicationCommand => this.exitApplicationCommand ??= new RelayCommand(this.ExitApplication, this.CanExitApplication);

    private void ClearSettings()
    {
        var result = this._dialogService.ShowMessage(Resources.ClearSettingsConfirmationMessage, Resources.ClearSettingsConfirmationWindowName, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.None);

        if (result == System.Windows.MessageBoxResult.Yes)
        {
            // Only a Yes answer acts. The reset message goes out on this recipient's messenger
            // before the domain model is replaced, and the fresh model is loaded into the view
            // models last.
            this.Messenger.Send(ResetMessage.Create());
            this._service.ReplaceDomainModel();
            this._synchroniser.LoadFromDomain();
        }
    }

    private bool CanLoadFromFile() => true;

    private void LoadFromFile()
    {
        var filePath = this.SelectFile(FileSelectionType.Open);
        if (!string.IsNullOrWhiteSpace(filePath))
        {
            // A blank path from a cancelled selection does nothing, and the view models are
            // reloaded only when the service reports a successful load.
            if (this._service.LoadFromFile(filePath))
            {
                this._synchroniser.LoadFromDomain();
            }
        }
    }

    private string SelectFile(FileSelectionType dialogType)
    {
        var fileTypes = "RLC File | *.rlc";
        // The file filter is limited to .rlc files. The title is "Load" or "Save" followed by the
        // settings-file resource. The result is an empty string when the factory, the wrapper or
        // the chosen name is null.
        return this._fileSelectionWrapperFactory?.GetFileSelectionWrapper(fileTypes, $"{(dialogType == FileSelectionType.Open ? "Load" : "Save")} {Resources.SettingsFile}", dialogType)?.GetFileName() ?? string.Empty;
    }

    private bool CanSaveToFile() => true;

    private void SaveToFile()
    {
        this._synchroniser.SaveToDomain();
        // The domain model is brought up to date before the request is sent, so whatever handles
        // it works from the current view values. Unlike the reset message, this one uses the
        // default messenger.
        WeakReferenceMessenger.Default.Send(new RequestActionMessage(this, ActionType.OpenSaveAsDialog));
    }

    private bool CanSaveToSDCard() => true;

    private void SaveToSdCard()
    {
        this._synchroniser.SaveToDomain();
        WeakReferenceMessenger.Default.Send(new RequestActionMessage(this, ActionType.OpenSaveToSdDialog));
    }

    private bool CanExitApplication() => true;

    /// <summary>
    /// Ends the process at once with exit code 0, without the usual window closing sequence.
    /// </summary>
    private void ExitApplication() => Environment.Exit(0);

    #endregion
}
