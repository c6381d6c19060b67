/*
 * Save-to-SD window bound to the container's SaveToSdViewModel, closing on a CloseWindow request
 * from that view model. The drive list is filled once when the window is constructed. After the
 * window loads, removable-media change notifications refresh the list, and monitoring stops when
 * the window closes.
 */
namespace VBOXLapTimer2.WPF.Views;

using Racelogic.Utilities.Win;
using VBOXLapTimer2.WPF.Messaging;
using VBOXLapTimer2.WPF.ViewModels;

/// <summary>
/// Interaction logic for SaveToSD.
/// </summary>
public partial class SaveToSDView : Window, IRecipient<RequestActionMessage>
{
    public SaveToSDView()
    {
        this.DataContext = Ioc.Default.GetService(typeof(SaveToSdViewModel));
        this.InitializeComponent();
        WeakReferenceMessenger.Default.RegisterAll(this);

        ((SaveToSdViewModel)this.DataContext).RefreshAvailableDrives();

        this.Loaded += this.StartListening;
        this.Closed += this.CleanUp;
    }

    public void Receive(RequestActionMessage message)
    {
        if (message.Action == ActionType.CloseWindow && message.Sender.Equals(this.DataContext))
        {
            this.Close();
        }
    }

    ~SaveToSDView()
    {
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    private void CleanUp(object sender, EventArgs eventArgs)
    {
        // Detaches both lifetime handlers and stops the removable-media monitor that
        // StartListening began.
        this.Loaded -= this.StartListening;
        DiskUtils.RemovableMediaStopMonitoring();
        this.Closed -= this.CleanUp;
    }

    private void StartListening(object sender, RoutedEventArgs eventArgs)
    {
        // Hands the monitor this window and a callback that refreshes the drive list on each media
        // change.
        DiskUtils.RemovableMediaRegisterForChangeNotificationsAndStartMonitoring(this, () =>
        {
            ((SaveToSdViewModel)this.DataContext).RefreshAvailableDrives();
        });
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }
}
