// Stand-in for the maker's Racelogic.WPF.Utilities library: the localization manager the help
// group keeps as a resource; the program offers one language, so it holds nothing.
namespace Racelogic.WPF.Utilities;

public class LocalizationManager;
