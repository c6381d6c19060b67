namespace VBOXLapTimer2.CoreDomain.Model.CAN;

/// <summary>
/// What the settings file tells of a signal without decoding it.
/// </summary>
public record StandaloneSignalMetadata(string Source, bool IsMultiplexor, bool IsEncrypted);
