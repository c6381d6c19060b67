namespace VBOXLapTimer2.DataAccess.Model;

/// <summary>Nonzero, so an all-zero file reads as foreign.</summary>
public enum FileTypeEnum : byte
{
    VBoxLapTimerMk2 = 1,
}
