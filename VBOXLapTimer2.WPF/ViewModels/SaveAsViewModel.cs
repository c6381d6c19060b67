/*
 * Saves the current configuration as an .rlc file in a folder the user chooses. FolderPath comes
 * from a folder picker and FileName starts as "config". SaveCommand checks both values before
 * passing the combined path to the mediator service. On success a close-window request goes out
 * through the messenger; on failure the error is shown and logged.
 */
namespace VBOXLapTimer2.WPF.ViewModels;

using System.IO.Abstractions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.Utilities;
using VBOXLapTimer2.WPF.Messaging;
using VBOXLapTimer2.WPF.MediatorService;

public class SaveAsViewModel : ObservableRecipient
{
    private readonly IDialogService dialogService;
    private readonly IFileSelectionWrapperFactory fileSelectionWrapperFactory;
    private readonly IFileSystem fileSystem;
    private readonly IRLLogger logger;

    private readonly IWpfMediatorService service;

    private string fileName;
    private string folderPath;
    private IRelayCommand saveCommand;
    private IRelayCommand selectFolderCommand;

    public SaveAsViewModel(IWpfMediatorService service, IRLLogger logger, IFileSystem fileSystem, IDialogService dialogService, IFileSelectionWrapperFactory fileSelectionWrapperFactory)
    {
        this.fileSystem = fileSystem;
        this.service = service;
        this.logger = logger;
        this.dialogService = dialogService;
        this.fileSelectionWrapperFactory = fileSelectionWrapperFactory;
        FileName = "config";
    }

    public string FileName
    {
        get => fileName;
        set => SetProperty(ref fileName, value);
    }

    public string FolderPath
    {
        get => folderPath;
        set => SetProperty(ref folderPath, value);
    }

    /// <summary>
    /// Created on first access and then cached. CanSave always allows execution, so all input
    /// checks happen inside Save.
    /// </summary>
    public IRelayCommand SaveCommand => saveCommand ?? (saveCommand = new RelayCommand(Save, CanSave));

    public IRelayCommand SelectFolderCommand => selectFolderCommand ?? (selectFolderCommand = new RelayCommand(SelectFolder, () => true));

    private bool CanSave()
    {
        return true;
    }

    protected virtual void Save()
    {
        // The save goes ahead only when both values are non-blank, neither contains invalid
        // characters (path characters for the folder, file-name characters for the name) and the
        // folder exists. Any failed check shows the same message. Example: folder C:\Data and name
        // "lap1" give C:\Data\lap1.rlc.
        if (!string.IsNullOrWhiteSpace(FolderPath) && !string.IsNullOrWhiteSpace(FileName) && !Path.GetInvalidPathChars().Any(x => FolderPath.Contains(x.ToString())) && !Path.GetInvalidFileNameChars().Any(x => FileName.Contains(x.ToString())) && fileSystem.Directory.Exists(FolderPath))
        {
            try
            {
                service.SaveAndRecordMetrics(Path.Combine(FolderPath, FileName + ".rlc"), "SaveAs", true, true);
                // Sent only after the save returned without throwing, so a failed save leaves the
                // window open for another try.
                WeakReferenceMessenger.Default.Send(new RequestActionMessage(this, ActionType.CloseWindow));
            }
            catch (Exception e)
            {
                dialogService.ShowError(e, Properties.Resources.ErrorSaving, System.Windows.MessageBoxButton.OK);
                logger.LogException(e, false);
            }
        }
        else
        {
            dialogService.ShowMessage(Properties.Resources.ADestinationAndNameMustBeProvided, Properties.Resources.UnableToSave, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }
    }

    private void SelectFolder()
    {
        // Whatever the folder selection wrapper returns replaces FolderPath, and SetProperty
        // raises change notification.
        FolderPath = fileSelectionWrapperFactory.GetFolderSelectionWrapper().GetFolderName();
    }
}
