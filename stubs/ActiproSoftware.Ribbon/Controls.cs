// Stand-in for Actipro's ribbon library: tabs, groups, buttons and menus as plain WPF controls
// carrying the labels, commands and contents the program's XAML sets.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

public class Button : Primitives.ButtonBase;

public class Menu : ItemsControl;

[ContentProperty(nameof(Items))]
public class Tab : TabItem
{
    private readonly StackPanel panel = new() { Orientation = Orientation.Horizontal };

    public Tab() => Content = panel;

    public string Label
    {
        get => (string)Header;
        set => Header = value;
    }

    public UIElementCollection Items => panel.Children;
}

[ContentProperty(nameof(Items))]
public class Group : GroupBox
{
    /// <summary>
    /// Lays its items out in one fixed horizontal row, unlike a group in Actipro's ribbon, which
    /// shrinks its controls and can collapse to a single button as the ribbon narrows.
    /// </summary>
    private readonly StackPanel panel = new() { Orientation = Orientation.Horizontal };

    public Group() => Content = panel;

    public string Label
    {
        get => (string)Header;
        set => Header = value;
    }

    public UIElementCollection Items => panel.Children;
}

/// <summary>A toggle button that opens its content in a popup; a click on a button inside closes it.</summary>
[ContentProperty(nameof(PopupContent))]
public class PopupButton : ContentControl
{
    private readonly ToggleButton button = new();
    private readonly Popup popup = new() { StaysOpen = false };

    public PopupButton()
    {
        button.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(Popup.IsOpen)) { Source = popup });
        popup.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler((_, _) => popup.IsOpen = false));
        Content = new Grid { Children = { button, popup } };
    }

    public string Label
    {
        get => (string)button.Content;
        set => button.Content = value;
    }

    public object PopupContent
    {
        get => popup.Child;
        set => popup.Child = (UIElement)value;
    }
}

public class SplitButton : PopupButton;

[ContentProperty(nameof(Items))]
public class ApplicationMenu : PopupButton
{
    private readonly Menu menu = new();

    public ApplicationMenu()
    {
        Label = "File";
        VerticalAlignment = VerticalAlignment.Top;
        PopupContent = menu;
    }

    public ItemCollection Items => menu.Items;
}
