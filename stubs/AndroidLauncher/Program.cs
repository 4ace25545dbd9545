// Stand-in for the Android system and the phone's screen: it starts the app's MainApplication, then its main activity
// with the launch intent (a VIEW intent on the file when a .invite path is given, as another app opening it would),
// prints what the window shows, numbering what a user can act on, takes the user's taps and typing as commands, one a
// line (tap N, type N text, enter N, toggle N, pick N K, back; an empty line reprints), prints the window again after
// each navigation and each command, and on end of input stops the window, as leaving the app.
using System.Reflection;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Runtime;
using CommunityToolkit.Mvvm.Input;

var app = typeof(bLockPro_TELLENOR.MainApplication).Assembly;
var application = (MauiApplication)Activator.CreateInstance(
    app.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null), IntPtr.Zero, JniHandleOwnership.DoNotTransfer)!;
application.OnCreate();

var activity = (MauiAppCompatActivity)Activator.CreateInstance(
    app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true))!;
if (args.Length > 0)
{
    activity.Intent = new Intent(Intent.ActionView, Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(args[0]))));
}

activity.PerformCreate(null);
var shell = (Shell)activity.Window.Page!;
// What a user can act on, numbered as the last print shows them.
var shown = new List<object>();
var acting = false;
shell.PropertyChanged += (s, e) =>
{
    // A navigation a command starts is shown once the command has finished.
    if (e.PropertyName == nameof(Shell.CurrentState) && !acting)
    {
        Show(shell, shown);
    }
};
Show(shell, shown);

string? input;
while ((input = Console.ReadLine()) != null)
{
    acting = true;
    var page = Shown(shell);
    await Finished(shell, page, Act(shell, shown, input.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)));
    acting = false;
    Show(shell, shown);
}

activity.Stop();

// The page the window shows: the popup open over the shell, else the shell's current page.
static Page? Shown(Shell shell) => shell.Navigation.ModalStack.LastOrDefault() ?? shell.CurrentPage;

// Does what a command line asks, as the screen would deliver it; gives the work of the command it ran.
static Task Act(Shell shell, List<object> shown, string[] words)
{
    var element = words.Length > 1 && int.TryParse(words[1], out var number) && number >= 0 && number < shown.Count ? shown[number] : null;
    switch ((words.FirstOrDefault(), element))
    {
        case ("back", _):
            return shell.Navigation.ModalStack.Count > 0 ? shell.Navigation.PopModalAsync()
                : shell.Navigation.NavigationStack.Count > 1 ? shell.Navigation.PopAsync() : Task.CompletedTask;
        case ("tap", Button button):
            button.SendClicked();
            return Work(button.Command);
        case ("tap", TapGestureRecognizer tap):
            // A tap runs the recognizer's command (the app handles no Tapped event).
            if (tap.Command?.CanExecute(tap.CommandParameter) == true)
            {
                tap.Command.Execute(tap.CommandParameter);
            }

            return Work(tap.Command);
        case ("tap", ShellSection tab):
            ((IShellItemController)shell.CurrentItem).ProposeSection(tab);
            return Task.CompletedTask;
        case ("tap", (SelectableItemsView list, object item)):
            list.SelectedItem = item;
            return Task.CompletedTask;
        case ("type", InputView field):
            field.Text = words.ElementAtOrDefault(2) ?? "";
            return Task.CompletedTask;
        case ("enter", Entry entry):
            entry.SendCompleted();
            return Work(entry.ReturnCommand);
        case ("toggle", Switch toggle):
            toggle.IsToggled = !toggle.IsToggled;
            return Task.CompletedTask;
        case ("pick", Picker picker) when int.TryParse(words.ElementAtOrDefault(2), out var index) && index >= 0 && index < picker.Items.Count:
            picker.SelectedIndex = index;
            return Task.CompletedTask;
        case ("tap" or "type" or "enter" or "toggle" or "pick", _):
            Console.WriteLine($"? {words[0]} {(element == null ? "needs the number of an element shown" : $"does not fit #{words[1]}")}");
            return Task.CompletedTask;
        case (null, _):
            return Task.CompletedTask;
        default:
            Console.WriteLine("? commands: tap N, type N text, enter N, toggle N, pick N K, back");
            return Task.CompletedTask;
    }
}

static Task Work(ICommand? command) => (command as IAsyncRelayCommand)?.ExecutionTask ?? Task.CompletedTask;

// Waits until what a command started has finished: its own work, and the async commands of the view models of the
// pages shown before and after it (a page's Appearing, a selection's handler).
static async Task Finished(Shell shell, Page? before, Task work)
{
    await work;
    Task[] running;
    while ((running = Running(before?.BindingContext).Concat(Running(Shown(shell)?.BindingContext)).ToArray()).Length > 0)
    {
        await Task.WhenAll(running);
    }
}

// The work of the async commands a view model is running.
static IEnumerable<Task> Running(object? viewModel) => viewModel?.GetType().GetProperties()
    .Where(p => typeof(IAsyncRelayCommand).IsAssignableFrom(p.PropertyType)).Select(p => p.GetValue(viewModel))
    .OfType<IAsyncRelayCommand>().Where(c => c.IsRunning).Select(c => c.ExecutionTask!) ?? Enumerable.Empty<Task>();

static void Show(Shell shell, List<object> shown)
{
    var page = Shown(shell);
    var lines = new List<string>();
    shown.Clear();
    if (page != null)
    {
        Print(page, 1, lines, shown);
    }

    Console.WriteLine($"[window] {shell.CurrentState?.Location} {page?.GetType().Name}");
    // The tab bar, under a popup hidden, numbered after the page.
    var tabs = ((IShellItemController?)shell.CurrentItem)?.GetItems();
    if (shell.Navigation.ModalStack.Count == 0 && tabs?.Count > 1)
    {
        Console.WriteLine("  " + string.Join("  ", tabs.Select(tab => Number(tab, shown) + tab.Title)));
    }

    lines.ForEach(Console.WriteLine);
}

static string Number(object element, List<object> shown)
{
    shown.Add(element);
    return $"#{shown.Count - 1} ";
}

// Prints the visible texts of a page: labels, entries, editors, buttons, switches, pickers, the items of lists and
// their header and footer, numbering what a user can act on.
static void Print(IVisualTreeElement? element, int depth, List<string> lines, List<object> shown)
{
    if (element is null or VisualElement { IsVisible: false })
    {
        return;
    }

    var indent = new string(' ', depth * 2);
    var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
    var line = element switch
    {
        Label label when (label.FormattedText?.ToString() ?? label.Text) is { Length: > 0 } text => text,
        Entry entry => Number(entry, shown) + $"[{(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "***" : entry.Text)}]",
        Editor editor => Number(editor, shown) + $"[{editor.Text}]",
        Button button => Number(button, shown) + $"<{button.Text}>",
        Switch toggle => Number(toggle, shown) + (toggle.IsToggled ? "(on)" : "(off)"),
        Picker picker => Number(picker, shown) + $"{picker.Title}: {string.Join(" | ", picker.Items)} = {(picker.SelectedIndex < 0 ? "" : picker.Items[picker.SelectedIndex])}",
        ActivityIndicator { IsRunning: true } => "(busy)",
        _ when tap != null => Number(tap, shown) + "(tap)",
        _ => null
    };
    if (line != null)
    {
        lines.Add(indent + line.Replace("\n", "\n" + indent));
    }

    if (element is ItemsView items)
    {
        // The header, footer and item views get the list as their parent, as on a phone, so bindings to the page's view
        // model find it.
        var list = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        var selectable = items is SelectableItemsView { SelectionMode: not SelectionMode.None };
        var header = (items as StructuredItemsView)?.Header as View;
        var footer = (items as StructuredItemsView)?.Footer as View;
        foreach (var part in new[] { header, footer }.OfType<View>())
        {
            part.Parent = items;
        }

        Print(header, depth + 1, lines, shown);
        foreach (var item in list)
        {
            if (items.ItemTemplate?.CreateContent() is View view)
            {
                view.BindingContext = item;
                view.Parent = items;
                if (selectable)
                {
                    lines.Add(indent + "  " + Number((items, item), shown) + "(item)");
                }

                Print(view, selectable ? depth + 2 : depth + 1, lines, shown);
            }
        }

        if (list.Count == 0 && items.EmptyView is IVisualTreeElement empty)
        {
            Print(empty, depth + 1, lines, shown);
        }

        Print(footer, depth + 1, lines, shown);
        return;
    }

    foreach (var child in element.GetVisualChildren())
    {
        Print(child, depth + 1, lines, shown);
    }
}
