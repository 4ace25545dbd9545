// Stand-in for the CommunityToolkit.Maui package (not served by NuGet here): the members the app calls.
using System.Reflection;
using System.Windows.Input;
using CommunityToolkit.Maui.Core;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// The builder is returned unchanged; the toolkit's real method registers its handlers and
        /// services on it.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration
    {
        Short,
        Long
    }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    public static class ObservableCollectionExtensions
    {
        public static System.Collections.ObjectModel.ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new(source);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    /// <summary>A toast: with no screen, its text is printed.</summary>
    public class Toast
    {
        public string Text { get; private init; } = "";

        public ToastDuration Duration { get; private init; }

        public static Toast Make(string message, ToastDuration duration = ToastDuration.Short) => new() { Text = message, Duration = duration };

        public Task Show(CancellationToken token = default)
        {
            Console.WriteLine($"[toast] {Text}");
            return Task.CompletedTask;
        }
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    /// <summary>Runs Command when the named event of the attached element fires.</summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private EventInfo? eventInfo;
        private Delegate? handler;

        public string? EventName
        {
            get => (string?)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand? Command
        {
            get => (ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName ?? "") ?? throw new ArgumentException($"No event {EventName} on {bindable.GetType().Name}");
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType!, this, GetType().GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic)!);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo?.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object? sender, EventArgs e) => BindingContext = ((BindableObject)sender!).BindingContext;

        private void OnEvent(object? sender, EventArgs e)
        {
            // This stub always checks and runs Command with a null parameter. The toolkit's
            // behavior has a CommandParameter that it passes instead.
            if (Command?.CanExecute(null) == true)
            {
                Command.Execute(null);
            }
        }
    }
}
