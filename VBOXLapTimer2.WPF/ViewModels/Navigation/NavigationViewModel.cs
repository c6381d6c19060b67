/*
 * Tracks which settings page is shown, starting on the CAN page, and exposes a command that
 * switches pages. CurrentView is set with broadcast on, so each change also goes out as a
 * property-changed message through the messenger to other recipients.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VBOXLapTimer2.WPF.ViewModels.Navigation
{
    public class NavigationViewModel : ObservableRecipient, INavigationViewModel
    {
        private SettingsViewPages currentView;

        private IRelayCommand<SettingsViewPages> navigateToPageCommand;

        public NavigationViewModel()
        {
            CurrentView = SettingsViewPages.Can;
        }

        public SettingsViewPages CurrentView
        {
            get => currentView;
            set => SetProperty(ref currentView, value, true);
        }

        /// <summary>
        /// The command is created on first access and the same instance is returned after that.
        /// </summary>
        public IRelayCommand<SettingsViewPages> NavigateToPageCommand =>
            navigateToPageCommand ?? (navigateToPageCommand = new RelayCommand<SettingsViewPages>(NavigateToPage, CanNavigateToPage));

        private void NavigateToPage(SettingsViewPages page)
        {
            // Reassigning the current page is skipped, so no change notification or broadcast is
            // raised.
            if (CurrentView != page)
            {
                CurrentView = page;
            }
        }

        private bool CanNavigateToPage(SettingsViewPages page)
        {
            // Navigation is always allowed, so the command is never disabled.
            return true;
        }
    }
}
