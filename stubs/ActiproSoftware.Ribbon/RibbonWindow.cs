// Stand-in for Actipro's ribbon library: the ribbon window (a plain window whose template puts the
// title bar panel named titleBarPanel above the content) and the ribbon (application menu and tabs).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon.Controls")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Primitives")]

namespace ActiproSoftware.Windows.Controls.Ribbon;

public class RibbonWindow : Window
{
    private static readonly ControlTemplate DefaultTemplate = CreateTemplate();

    public RibbonWindow() => Template = DefaultTemplate;

    private static ControlTemplate CreateTemplate()
    {
        var titleBar = new FrameworkElementFactory(typeof(WindowChromeTitleBarPanel), "titleBarPanel");
        titleBar.SetValue(DockPanel.DockProperty, Dock.Top);
        var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
        presenter.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
        var content = new FrameworkElementFactory(typeof(AdornerDecorator));
        content.AppendChild(presenter);
        var root = new FrameworkElementFactory(typeof(DockPanel));
        root.SetValue(Panel.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
        root.AppendChild(titleBar);
        root.AppendChild(content);
        return new ControlTemplate(typeof(RibbonWindow)) { VisualTree = root };
    }
}

/// <summary>The application menu at the left, then the tabs.</summary>
public class Ribbon : DockPanel
{
    private readonly TabControl tabs = new();
    private ApplicationMenu? applicationMenu;

    public Ribbon() => Children.Add(tabs);

    public ApplicationMenu? ApplicationMenu
    {
        get => applicationMenu;
        set
        {
            applicationMenu = value;
            SetDock(value, Dock.Left);
            Children.Insert(0, value);
        }
    }

    public ItemCollection Tabs => tabs.Items;
}
