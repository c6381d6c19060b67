namespace VBOXLapTimer2.MediatorService;

using VBOXLapTimer2.Model;

/// <summary>
/// Passes settings between the settings file and the domain model.
/// </summary>
public interface IMediatorService
{
    /// <summary>
    /// Reads a settings file's bytes; a file that can't be read gives a default model.
    /// </summary>
    SettingsModel LoadFromByteArray(byte[] binaryRepresentation);
}
