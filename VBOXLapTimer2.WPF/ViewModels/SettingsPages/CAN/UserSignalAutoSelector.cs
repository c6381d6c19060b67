/*
 * Listens for the signal editor closing. When the message carries a newly created user signal that
 * was not discarded, it sends a selection request so the signal is selected automatically under a
 * custom/user path. If no recipient marks the request as selected, it shows a warning naming the
 * channel or multiplexor limit. The stored limits are used only for that warning text.
 */
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.DataSource;
using Racelogic.DataSource.CanFd;
using Racelogic.WPF.Controls.CAN;
using Racelogic.WPF.Controls.CAN.Extensions;
using Racelogic.WPF.Controls.CAN.Messages;
using System.Linq;
using System.Windows;
using Resources = VBOXLapTimer2.WPF.Properties.Resources;

namespace VBOXLapTimer2.WPF.ViewModels.SettingsPages.CAN
{
    internal sealed class UserSignalAutoSelector : IRecipient<HideSignalEditorMessage>
    {
        private const long NewSignalToken = 0;
        private const string DiscardProperty = "Discard";
        private readonly IDialogService dialogService;
        private readonly uint maximumMultiplexors;
        private readonly uint maximumSignals;

        internal UserSignalAutoSelector(IDialogService dialogService, uint maximumSignals, uint maximumMultiplexors)
        {
            this.dialogService = dialogService;
            this.maximumSignals = maximumSignals;
            this.maximumMultiplexors = maximumMultiplexors;


            // The weak-reference messenger does not keep this object alive, so it receives
            // messages only while something else holds a reference to it.
            WeakReferenceMessenger.Default.Register<HideSignalEditorMessage>(this);
        }

        public void Receive(HideSignalEditorMessage message)
        {
            if (!IsNewUserSignal(message))
            {
                // not a new signal, was requested by another object
                return;
            }

            // Creating the wrapper and path dereference Signal without a null check, which relies
            // on IsNewUserSignal having rejected a null Signal.
            var selectionMessage = SignalSelectionMessage.Create(CanSignalWrapper.Create(message.Signal!, CanSourceTypes.Wizard, makePreselectLast: true));
            // Simulate signal explorer treeview structure
            selectionMessage.SetSignalPath(BuildSignalPath(message.Signal!));
            // Send runs recipients synchronously, so SignalSelected can be read straight
            // afterwards.
            WeakReferenceMessenger.Default.Send(selectionMessage);

            // Any request left unselected is reported as the limit having been reached.
            if (!selectionMessage.SignalSelected)
            {
                ReportLimitReached(message.Signal!);
            }
        }

        private static bool IsNewUserSignal(HideSignalEditorMessage message)
        {
            // All four conditions must hold; any one failing makes the message count as not new.
            return message.Signal != null
                   && message.Token == NewSignalToken           // New Signal
                   && message.Original == null                  // Not an existing signal
                   && message.GetProperty<bool>(DiscardProperty).Value == false; // Not flagged to reject. e.g. if User cancelled, or pressed delete
        }

        private static string[] BuildSignalPath(CanFdFullSignal signal)
        {
            // Blank segments are removed, so a signal with no group gives a three-part path.
            return new[] { Racelogic.DataSource.Resources.Custom, Racelogic.DataSource.Resources.User, signal.Group, signal.Name }
                .Where(segment => !string.IsNullOrWhiteSpace(segment))
                .ToArray();
        }

        private void ReportLimitReached(CanFdFullSignal signal)
        {
            var isMultiplexor = signal.MultiplexorType == MultiplexorType.Multiplexor;
            // The signal name and the matching limit are the format arguments. Multiplexors use
            // the multiplexor limit, and every other type uses the channel limit.
            var message = string.Format(
                isMultiplexor ? Resources.MultiplexorLimitReached : Resources.ChannelLimitReached,
                signal.Name,
                isMultiplexor ? maximumMultiplexors : maximumSignals);

            dialogService.ShowMessage(message, Resources.UnableToAddSignal, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
