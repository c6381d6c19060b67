/*
 * Kinds of window action: two save dialogs and closing the window.
 */
namespace VBOXLapTimer2.WPF.Messaging;

public enum ActionType
{
    OpenSaveAsDialog,
    OpenSaveToSdDialog,
    CloseWindow,
}
