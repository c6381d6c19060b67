/*
 * Implements IDialogService with error and message boxes built on MessageBox.Show.
 */
using System.Windows;

namespace VBOXLapTimer2.WPF;

internal class WPFDialogService : IDialogService
{
    /// <summary>
    /// A null title becomes an empty string before the box is shown.
    /// </summary>
    MessageBoxResult IDialogService.ShowError(string message, string title, MessageBoxButton buttonTypes) =>
        MessageBox.Show(message, title ?? string.Empty, buttonTypes, MessageBoxImage.Error);

    /// <summary>
    /// Only the exception's Message is displayed, not its type or stack trace.
    /// </summary>
    MessageBoxResult IDialogService.ShowError(Exception error, string title, MessageBoxButton buttonTypes) =>
        MessageBox.Show(error.Message, title ?? string.Empty, buttonTypes, MessageBoxImage.Error);

    MessageBoxResult IDialogService.ShowMessage(string message, string title, MessageBoxButton buttonTypes, MessageBoxImage image) =>
        MessageBox.Show(message, title ?? string.Empty, buttonTypes, image);
}
