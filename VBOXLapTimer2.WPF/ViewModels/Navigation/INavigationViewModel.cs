/*
 * Settings pages the navigation can show, with read access to the current page.
 */
namespace VBOXLapTimer2.WPF.ViewModels.Navigation;

public enum SettingsViewPages
{
    General,
    Can,
}

public interface INavigationViewModel
{
    SettingsViewPages CurrentView { get; }
}
