/*
 * Message box abstraction whose calls return the MessageBoxResult of the button chosen; an error
 * can be given as text or as an exception.
 */
namespace VBOXLapTimer2.WPF;

using System.Windows;

public interface IDialogService
{
    MessageBoxResult ShowError(string message, string title, MessageBoxButton buttonTypes);

    MessageBoxResult ShowError(Exception error, string title, MessageBoxButton buttonTypes);

    MessageBoxResult ShowMessage(string message, string title, MessageBoxButton buttonTypes, MessageBoxImage image);
}
