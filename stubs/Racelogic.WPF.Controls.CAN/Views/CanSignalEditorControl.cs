// Stand-in for the maker's Racelogic.WPF.Controls.CAN library: the signal editor. It edits a copy
// of InboundSignal (a new signal when none) and closes through HideSignalEditorMessage.
namespace Racelogic.WPF.Controls.CAN.Controls;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.DataSource;
using Racelogic.DataSource.CanFd;
using Racelogic.WPF.Controls.CAN.Messages;

public class CanSignalEditorControl : UserControl
{
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(CanSignalEditorControl));

    public static readonly DependencyProperty InboundSignalProperty = DependencyProperty.Register(nameof(InboundSignal), typeof(CanFdFullSignal), typeof(CanSignalEditorControl));

    public static readonly DependencyProperty OutboundSignalProperty = DependencyProperty.Register(nameof(OutboundSignal), typeof(CanFdFullSignal), typeof(CanSignalEditorControl),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    private static readonly string[] Fields = ["Name", "Group", "Units", "Id", "IsIdExtended", "Dlc", "StartBit", "Length", "IsSigned", "IsBigEndian", "IsFloat", "Factor", "Offset", "Minimum", "Maximum", "MultiplexorType", "MultiplexorValue"];

    private readonly StackPanel form = new() { DataContext = new CanFdFullSignal() };

    public CanSignalEditorControl()
    {
        foreach (var field in Fields)
        {
            var binding = new Binding(field);
            if (field.StartsWith("Is"))
            {
                var check = new CheckBox { Content = field };
                check.SetBinding(CheckBox.IsCheckedProperty, binding);
                form.Children.Add(check);
                continue;
            }

            Control entry = field == "MultiplexorType" ? new ComboBox { ItemsSource = Enum.GetValues<MultiplexorType>() } : new TextBox();
            entry.SetBinding(entry is ComboBox ? ComboBox.SelectedItemProperty : TextBox.TextProperty, binding);
            form.Children.Add(new DockPanel { Children = { new Label { Content = field, Width = 120 }, entry } });
        }

        var ok = new Button { Content = "OK" };
        ok.Click += (_, _) =>
        {
            OutboundSignal = (CanFdFullSignal)form.DataContext;
            Close(OutboundSignal, null);
        };
        var cancel = new Button { Content = "Cancel" };
        cancel.Click += (_, _) => Close(null, new Dictionary<string, object> { ["Discard"] = true });
        form.Children.Add(new StackPanel { Orientation = Orientation.Horizontal, Children = { ok, cancel } });
        var box = new GroupBox { Content = new ScrollViewer { Content = form } };
        box.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(nameof(Title)) { Source = this });
        Content = box;
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public CanFdFullSignal? InboundSignal
    {
        get => (CanFdFullSignal?)GetValue(InboundSignalProperty);
        set => SetValue(InboundSignalProperty, value);
    }

    public CanFdFullSignal? OutboundSignal
    {
        get => (CanFdFullSignal?)GetValue(OutboundSignalProperty);
        set => SetValue(OutboundSignalProperty, value);
    }

    /// <summary>Each time the editor opens or gets a signal, it starts on a fresh copy.</summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        if (e.Property == InboundSignalProperty || e.Property == VisibilityProperty)
        {
            form.DataContext = InboundSignal is { } signal ? signal with { } : new CanFdFullSignal();
        }
    }

    private void Close(CanFdFullSignal? signal, IReadOnlyDictionary<string, object>? properties) =>
        WeakReferenceMessenger.Default.Send(HideSignalEditorMessage.Create(signal, original: InboundSignal, properties: properties));
}
