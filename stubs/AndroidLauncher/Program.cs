// Stand-in for the Android system: it starts the app's MainApplication, then its main activity with the launch
// intent (a VIEW intent on the file when a .invite path is given, as another app opening it would), prints
// what the window shows, again after each navigation and each line of input, and on end of input stops the
// window, as leaving the app.
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Runtime;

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
shell.PropertyChanged += (s, e) =>
{
    if (e.PropertyName == nameof(Shell.CurrentState))
    {
        Show(shell);
    }
};
Show(shell);

while (Console.ReadLine() != null)
{
    Show(shell);
}

activity.Stop();

static void Show(Shell shell)
{
    Console.WriteLine($"[window] {shell.CurrentState?.Location} {shell.CurrentPage?.GetType().Name}");
    if (shell.CurrentPage != null)
    {
        Print(shell.CurrentPage, 1);
    }
}

// Prints the visible texts of a page: labels, entries, buttons, switches, pickers and the items of lists.
static void Print(IVisualTreeElement element, int depth)
{
    if (element is VisualElement { IsVisible: false })
    {
        return;
    }

    var indent = new string(' ', depth * 2);
    var line = element switch
    {
        Label label when !string.IsNullOrEmpty(label.Text) => label.Text,
        Entry entry => $"[{(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "***" : entry.Text)}]",
        Button button => $"<{button.Text}>",
        Switch toggle => toggle.IsToggled ? "(on)" : "(off)",
        Picker picker => $"{picker.Title}: {string.Join(" | ", picker.Items)} = {(picker.SelectedIndex < 0 ? "" : picker.Items[picker.SelectedIndex])}",
        ActivityIndicator { IsRunning: true } => "(busy)",
        _ => null
    };
    if (line != null)
    {
        Console.WriteLine(indent + line.Replace("\n", "\n" + indent));
    }

    if (element is ItemsView items)
    {
        var list = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        foreach (var item in list)
        {
            if (items.ItemTemplate?.CreateContent() is View view)
            {
                view.BindingContext = item;
                Print(view, depth + 1);
            }
        }

        if (list.Count == 0 && items.EmptyView is IVisualTreeElement empty)
        {
            Print(empty, depth + 1);
        }

        return;
    }

    foreach (var child in element.GetVisualChildren())
    {
        Print(child, depth + 1);
    }
}
