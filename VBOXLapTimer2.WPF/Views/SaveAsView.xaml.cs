/*
 * Save-as window bound to the container's SaveAsViewModel. It listens on the default
 * weak-reference messenger and closes itself only on a CloseWindow request sent by its own view
 * model. Cancel closes it directly, and the finalizer unregisters it from the messenger.
 */
namespace VBOXLapTimer2.WPF.Views;

using VBOXLapTimer2.WPF.Messaging;
using VBOXLapTimer2.WPF.ViewModels;

/// <summary>
/// Interaction logic for SaveAsView.xaml.
/// </summary>
public partial class SaveAsView : Window, IRecipient<RequestActionMessage>
{
    public SaveAsView()
    {
        this.DataContext = Ioc.Default.GetService(typeof(SaveAsViewModel));
        this.InitializeComponent();
        WeakReferenceMessenger.Default.RegisterAll(this);
    }

    public void Receive(RequestActionMessage message)
    {
        if (message.Action == ActionType.CloseWindow && message.Sender.Equals(this.DataContext))
        {
            this.Close();
        }
    }

    ~SaveAsView()
    {
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }
}
