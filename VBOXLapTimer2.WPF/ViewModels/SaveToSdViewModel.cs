/*
 * Saves the current configuration as an .rlc file in the root of a removable drive. The drive list
 * is built at construction and rebuilt on every USB connection change, and the selection is kept
 * valid each time. Before writing, existing .rlc files in the drive root are moved into an
 * oldConfigFiles folder and renamed where a name is already taken there. If any move fails, the
 * user chooses whether to continue. Success closes the window through the messenger, and save
 * errors are shown and logged.
 */
namespace VBOXLapTimer2.WPF.ViewModels;

using System.Diagnostics.CodeAnalysis;
using System.IO.Abstractions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.Utilities;
using VBOXLapTimer2.WPF.Messaging;
using VBOXLapTimer2.WPF.MediatorService;

public class SaveToSdViewModel : ObservableRecipient
{
    private readonly IDialogService _dialogService;
    private readonly IFileSystem _fileSystem;
    private readonly IRLLogger _logger;

    private readonly IWpfMediatorService _service;

    private IDriveInfo[] _availableDrives;
    private RelayCommand _cancelCommand;

    private string _fileName;
    private RelayCommand _saveCommand;
    private IDriveInfo _selectedDrive;

    public SaveToSdViewModel(IWpfMediatorService service, IRLLogger logger, IFileSystem fileSystem, IDialogService dialogService, IUSBDeviceConnectionChangedNotifier usbNotifier)
    {
        _fileSystem = fileSystem;

        _service = service;
        _logger = logger;
        _dialogService = dialogService;
        // Each USB connection change reported by the notifier triggers a full rebuild of
        // AvailableDrives.
        usbNotifier.USBDeviceConnectionChanged += Watcher_DevicesChanged;
        RefreshAvailableDrives();
        FileName = "config";
    }

    public string FileName
    {
        get => _fileName;
        set => SetProperty(ref _fileName, value);
    }

    public IDriveInfo[] AvailableDrives
    {
        get => _availableDrives;
        private set => SetProperty(ref _availableDrives, value);
    }


    public IDriveInfo SelectedDrive
    {
        get => _selectedDrive;
        set => SetProperty(ref _selectedDrive, value);
    }


    public IRelayCommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(Save, CanSave));

    public IRelayCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new RelayCommand(Cancel, CanCancel));

    private void Watcher_DevicesChanged(object sender, EventArgs e)
    {
        RefreshAvailableDrives();
    }

    /// <summary>
    /// Lists only removable drives that report IsReady. The current selection is kept if the new
    /// array still contains it; otherwise the first drive is selected. With no drives, or a null
    /// result from GetDrives, SelectedDrive becomes null and Save refuses to run.
    /// </summary>
    public void RefreshAvailableDrives()
    {
        AvailableDrives = _fileSystem.DriveInfo.GetDrives()?.Where(x => x.DriveType == DriveType.Removable && x.IsReady).ToArray();
        if (_availableDrives != null && _availableDrives.Any())
        {
            if (SelectedDrive == null || !AvailableDrives.Contains(SelectedDrive))
            {
                SelectedDrive = _availableDrives.First();
            }
        }
        else
        {
            SelectedDrive = null;
        }
    }

    private bool CanSave()
    {
        return true;
    }

    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:Field should not contain underscore", Justification = "")]
    private void Save()
    {
        // Requires a selected drive whose root directory has a non-blank path that exists, and a
        // non-blank file name.
        if (SelectedDrive != null && !string.IsNullOrWhiteSpace(SelectedDrive.RootDirectory.FullName) && !string.IsNullOrWhiteSpace(FileName) && _fileSystem.Directory.Exists(SelectedDrive.RootDirectory.FullName))
        {
            // Old files are moved before the new file is written, so the file being saved is not
            // swept into the backup folder.
            bool fileOperationComplete = HandleOldConfigFiles(SelectedDrive, GetOldConfigFiles(SelectedDrive.RootDirectory));

            if (!fileOperationComplete)
            {
                // Choosing No abandons the save and leaves the window open. Yes saves anyway, and
                // any files that could not be moved stay in the root.
                if (_dialogService.ShowMessage(Properties.Resources.OneOrMoreFilesWereNotAbleToBeMoved, Properties.Resources.ErrorMovingOldConfigFiles, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Error) == System.Windows.MessageBoxResult.No)
                {
                    return;
                }
            }

            try
            {
                _service.SaveAndRecordMetrics(Path.Combine(SelectedDrive.RootDirectory.FullName, FileName + ".rlc"), "SaveToSd", true, true);
                WeakReferenceMessenger.Default.Send(new RequestActionMessage(this, ActionType.CloseWindow));
            }
            catch (Exception e)
            {
                _dialogService.ShowError(e, Properties.Resources.ErrorSavingToSDCard, System.Windows.MessageBoxButton.OK);
                _logger.LogException(e, false);
            }
        }
        else
        {
            _dialogService.ShowMessage(Properties.Resources.ADriveMustBeSelectedAndANameProvided, Properties.Resources.UnableToSave, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }
    }

    /// <summary>
    /// Directory.GetFiles with a pattern searches only the top directory, so files already inside
    /// oldConfigFiles are not picked up again.
    /// </summary>
    private string[] GetOldConfigFiles(IDirectoryInfo rootDirectory)
    {
        return _fileSystem.Directory.GetFiles(rootDirectory.FullName, "*.rlc");
    }

    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:Field should not contain underscore", Justification = "")]
    [SuppressMessage("Usage", "ERP022:Unobserved exception in a generic exception handler", Justification = "")]
    private bool HandleOldConfigFiles(IDriveInfo selectedDrive, string[] oldConfigFiles)
    {
        oldConfigFiles = oldConfigFiles.Where(f => f.Contains(".rlc")).ToArray();
        var result = true;

        var backupPath = _fileSystem.Path.Combine(selectedDrive.RootDirectory.FullName, "oldConfigFiles");

        if (!oldConfigFiles.Any())
        {
            return true;
        }

        if (!_fileSystem.Directory.Exists(backupPath))
        {
            _fileSystem.Directory.CreateDirectory(backupPath);
        }

        // Names in the backup folder are read once, before the loop, and each moved file is
        // renamed against this snapshot.
        var existingFiles = _fileSystem.Directory.GetFiles(backupPath).Select(s => Path.GetFileName(s)).ToArray();

        foreach (var file in oldConfigFiles)
        {
            if (_fileSystem.File.Exists(file))
            {
                try
                {
                    var destination = _fileSystem.Path.Combine(backupPath, GetUniqueFileName(existingFiles, Path.GetFileName(file)));

                    _fileSystem.File.Copy(file, destination);
                    // The original is deleted only after its copy has succeeded. A file that
                    // can't be deleted stays in the root and is reported as not moved.
                    _fileSystem.File.Delete(file);
                }
                catch
                {
                    result = false;
                    continue;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Appends an increasing counter to the base name until the result matches none of oldFiles,
    /// using a case-sensitive string.Compare. Example: with config.rlc and config0.rlc present,
    /// "config.rlc" tries config0.rlc, which is taken, then returns config1.rlc. A name with no
    /// clash is returned unchanged.
    /// </summary>
    private string GetUniqueFileName(string[] oldFiles, string fileName)
    {
        var num = 0;
        var wipFileName = fileName;
        while (!oldFiles.All(s => string.Compare(s, wipFileName) != 0))
        {
            wipFileName = $"{Path.GetFileNameWithoutExtension(fileName)}{num}.rlc";
            num++;
        }

        return wipFileName;
    }

    private bool CanCancel()
    {
        return true;
    }

    private void Cancel()
    {
        // Closes the window with the same message used after a successful save, without writing
        // anything.
        WeakReferenceMessenger.Default.Send(new RequestActionMessage(this, ActionType.CloseWindow));
    }
}
