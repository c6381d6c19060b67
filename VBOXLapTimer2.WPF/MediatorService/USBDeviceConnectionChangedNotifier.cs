/*
 * Merges a USB device watcher's insert and remove events into a single connection-changed event,
 * passing on the watcher's original sender and arguments. Handlers are attached in the constructor
 * and detached in the finaliser.
 */
using System;
using Racelogic.Utilities;

namespace VBOXLapTimer2.WPF.MediatorService;

internal class USBDeviceConnectionChangedNotifier : IUSBDeviceConnectionChangedNotifier
{
    /// <summary>
    /// USBDeviceConnection changed event handler
    /// </summary>
    public event EventHandler<EventArgs> USBDeviceConnectionChanged;
    
    private USBDeviceWatcher deviceWatcher;

    public USBDeviceConnectionChangedNotifier(USBDeviceWatcher deviceWatcher)
    {
        this.deviceWatcher = deviceWatcher;
        deviceWatcher.DeviceInserted += this.OnDeviceChanged;
        deviceWatcher.DeviceRemoved += this.OnDeviceChanged;
    }

    ~USBDeviceConnectionChangedNotifier()
    {
        this.deviceWatcher.DeviceInserted -= this.OnDeviceChanged;
        this.deviceWatcher.DeviceRemoved -= this.OnDeviceChanged;
        this.deviceWatcher = null;
    }

    private void OnDeviceChanged(object sender, USBDeviceEventArgs e)
    {
        // The null-conditional call avoids an exception when nothing has subscribed.
        this.USBDeviceConnectionChanged?.Invoke(sender, e);
    }
}
