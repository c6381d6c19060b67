/*
 * Hosts the main ribbon window. It uses MainViewModel as its DataContext, registers for messages,
 * restores the saved geometry and shows the navigation view model's current page. Settings pages
 * are built on first use for each SettingsViewPages value and cached. Page changes arrive as
 * PropertyChangedMessage<SettingsViewPages>, and RequestActionMessage opens the Save-to-SD or
 * Save-As window. Window bounds are saved to the application settings on close, and presses on
 * parts of the window that are not interactive drag it or, on double-click, toggle maximise.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using ActiproSoftware.Windows.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;

using VBOXLapTimer2.WPF.Messaging;
using VBOXLapTimer2.WPF.ViewModels;
using VBOXLapTimer2.WPF.ViewModels.Navigation;
using VBOXLapTimer2.WPF.Views;
using VBOXLapTimer2.WPF.Views.SettingsPages;
using VBOXLapTimer2.WPF.Views.SettingsPages.CAN;

namespace VBOXLapTimer2.WPF.Views;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow :
    RibbonWindow, 
    IRecipient<RequestActionMessage>,
    IRecipient<PropertyChangedMessage<SettingsViewPages>>
{
    /// <summary>
    /// Each page control is created once and kept for the window's lifetime, so its state survives
    /// switching pages.
    /// </summary>
    private readonly Dictionary<SettingsViewPages, UserControl> pages = new();

    public MainWindow()
    {
        // Set before InitializeComponent so XAML bindings resolve against it; this needs
        // Ioc.Default to be configured already, which App does in its constructor.
        this.DataContext = Ioc.Default.GetService<MainViewModel>();

        // RegisterAll subscribes to every IRecipient<T> this class implements; the messenger holds
        // only a weak reference to the window.
        WeakReferenceMessenger.Default.RegisterAll(this);

        this.InitializeComponent();

        // Called after InitializeComponent because ChangeToPage needs ContentView from the XAML.
        RestoreWindowState();
        ShowInitialPage();

        this.Closing += MainWindow_Closing;
    }

    private void ShowInitialPage()
    {
        // Load the current page
        INavigationViewModel? navigationViewModel = Ioc.Default.GetService<INavigationViewModel>();
        // Without a registered navigation view model the content area stays empty.
        if (navigationViewModel is null)
        {
            return;
        }

        this.ChangeToPage(navigationViewModel.CurrentView);
    }
    
    private void RestoreWindowState()
    {
        this.Top = Properties.Settings.Default.WindowTop;
        this.Left = Properties.Settings.Default.WindowLeft;

        this.Height = Properties.Settings.Default.WindowHeight;
        this.Width = Properties.Settings.Default.WindowWidth;

        // The bounds are applied first, so leaving the maximised state returns to the saved size
        // and position.
        if (Properties.Settings.Default.WindowIsMaximised)
        {
            this.WindowState = WindowState.Maximized;
        }
    }

    private void MainWindow_Closing(object sender, CancelEventArgs e)
    {
        // Unsubscribing makes the settings save happen only once, even if Closing is raised again.
        this.Closing -= MainWindow_Closing;

        PersistWindowState();
    }

    private void PersistWindowState()
    {
        // Remember Window Location and Dimensions
        if (this.WindowState == WindowState.Maximized)
        {
            // When maximised, RestoreBounds is stored so the normal size is saved rather than the
            // screen-filling one.
            Properties.Settings.Default.WindowTop = this.RestoreBounds.Top;
            Properties.Settings.Default.WindowLeft = this.RestoreBounds.Left;
            Properties.Settings.Default.WindowHeight = this.RestoreBounds.Height;
            Properties.Settings.Default.WindowWidth = this.RestoreBounds.Width;
            Properties.Settings.Default.WindowIsMaximised = true;
        }
        else
        {
            Properties.Settings.Default.WindowTop = this.Top;
            Properties.Settings.Default.WindowLeft = this.Left;
            Properties.Settings.Default.WindowHeight = this.Height;
            Properties.Settings.Default.WindowWidth = this.Width;
            Properties.Settings.Default.WindowIsMaximised = false;
        }

        // Save writes the user-scoped settings, so the next start can restore them in
        // RestoreWindowState.
        Properties.Settings.Default.Save();
    }

    private void ChangeToPage(SettingsViewPages page)
    {
        // For example, going General, then Can, then General again creates GeneralSettingsView
        // once and shows that same instance the second time.
        if (!this.pages.ContainsKey(page)) {
            this.pages.Add(page, PageToControl(page));
        }

        this.ContentView.Content = this.pages[page];
        this.ContentView.InvalidateVisual();
    }

    /// <summary>
    /// Only General and Can are mapped; any other value throws, so a new enum member needs a case
    /// here.
    /// </summary>
    private UserControl PageToControl(SettingsViewPages page) => page switch
    {
        SettingsViewPages.General => new GeneralSettingsView(),
        SettingsViewPages.Can => new CanView(),
        _ => throw new ArgumentOutOfRangeException(nameof(page)),
    };

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // Without the titleBarPanel template part the ribbon offset and reveal below are skipped,
        // and ContentView keeps its default visibility.
        if (this.Template.FindName("titleBarPanel", this) is not WindowChromeTitleBarPanel titleBarPanel)
        {
            return;
        }

        // The Ribbon draws at an offset of -HeightOfWindowTextBar
        // by setting the top margin to -HeightOfWindowTextBar we rectify that offset
        Dispatcher.BeginInvoke(new Action(() =>
        {
            // Deferred because ActualHeight is known only after layout; with a 30-pixel title bar
            // the margin becomes (0, -30, 0, 0).
            this.ribbon.Margin = new Thickness(0, -titleBarPanel.ActualHeight, 0, 0);

            // The reveal is queued at Render priority, after the margin change has been applied.
            if (!this.ContentView.IsVisible)
            {
                // The Content area is invisible by default, this way it doesn't make weird jobs while everything is rendering
                Dispatcher.BeginInvoke(new Action(() => this.ContentView.Visibility = Visibility.Visible), DispatcherPriority.Render);
            }
        }), DispatcherPriority.Normal);
    }

    /// <summary>
    /// Both dialogs are modeless, owned by this window and centred on it; any other action is
    /// ignored.
    /// </summary>
    public void Receive(RequestActionMessage message)
    {
        switch (message.Action)
        {
            case ActionType.OpenSaveToSdDialog:
                new SaveToSDView { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
                break;
            case ActionType.OpenSaveAsDialog:
                new SaveAsView { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
                break;
            default:
                break;
        }
    }

    public void Receive(PropertyChangedMessage<SettingsViewPages> message)
    {
        // NewValue is the page the navigation view model switched to.
        this.ChangeToPage(message.NewValue);
    }

    /// <summary>
    /// Walks up from the clicked element until the ribbon or the tree root. If any ancestor is an
    /// interactive control, the handler returns without marking the event handled, so that control
    /// gets the click. Otherwise a double-click toggles maximised and normal, and a single click
    /// drags the window, for example a press on an empty tab strip area.
    /// </summary>
    private void RibbonWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // ignore clicks if, say, they're clicking on a button (so that we don't block stuff like the maximise/close buttons)
        for (DependencyObject parent = e.OriginalSource as DependencyObject; parent != null && parent != ribbon; parent = GetParent(parent))
        {
            // Note: can't just use usings for the types e.g. `Tab` because it makes it ambiguous with other stuff
            if (parent is System.Windows.Controls.Primitives.ButtonBase ||
                parent is ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase ||
                parent is ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab ||
                parent is TabItem ||
                parent is MenuItem ||
                parent is System.Windows.Controls.Primitives.TextBoxBase ||
                parent is System.Windows.Controls.Primitives.Selector ||
                parent is Slider)
            {
                return;
            }
        }

        if (e.ClickCount == 2)
        {
            this.WindowState = this.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }
        else
        {
            this.DragMove();
        }
        // Marking the event handled stops the press from reaching other handlers after the drag or
        // the toggle.
        e.Handled = true;
    }

    /// <param name="element">The element whose parent it will retrieve</param>
    internal static DependencyObject? GetParent(DependencyObject element)
    {
        if (element is Visual or Visual3D)
        {
            return VisualTreeHelper.GetParent(element);
        }

        if (element is FrameworkContentElement fce)
        {
            return fce.Parent ?? LogicalTreeHelper.GetParent(element);
        }

        // Fallback to LogicalTreeHelper
        return LogicalTreeHelper.GetParent(element);
    }
}
