// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the signal selection view, one tab
// per group of source types holding that group's picker control.
namespace Racelogic.WPF.Controls.CAN.Controls;

using System.Windows;
using System.Windows.Controls;

public class SignalSelectionView : UserControl
{
    public static readonly DependencyProperty SupportedSourceTypeControlsProperty = DependencyProperty.Register(
        nameof(SupportedSourceTypeControls),
        typeof(Dictionary<CanSourceTypes, UserControl>),
        typeof(SignalSelectionView),
        new PropertyMetadata(null, (d, e) => ((SignalSelectionView)d).Content = new TabControl
        {
            ItemsSource = ((Dictionary<CanSourceTypes, UserControl>?)e.NewValue)?.Select(p => new TabItem { Header = p.Key, Content = p.Value }).ToList(),
        }));

    public Dictionary<CanSourceTypes, UserControl>? SupportedSourceTypeControls
    {
        get => (Dictionary<CanSourceTypes, UserControl>?)GetValue(SupportedSourceTypeControlsProperty);
        set => SetValue(SupportedSourceTypeControlsProperty, value);
    }
}
