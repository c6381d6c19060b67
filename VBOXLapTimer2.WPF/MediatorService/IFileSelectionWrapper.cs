namespace VBOXLapTimer2.WPF.MediatorService;

public enum FileSelectionType
{
    Open,
    Save,
}

public interface IFileSelectionWrapper
{
    /// <summary>
    /// The chosen file, or an empty string when the user cancels.
    /// </summary>
    string GetFileName();
}

public interface IFileSelectionWrapperFactory
{
    IFileSelectionWrapper GetFileSelectionWrapper(string filter, string title, FileSelectionType type);

    FolderDialogWrapper GetFolderSelectionWrapper();
}
