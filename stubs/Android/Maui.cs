// Stand-in for MAUI's Android platform part (MauiApplication, MauiAppCompatActivity): with no screen and no
// renderer, it builds the app, gives it a dispatcher, creates its window and shows the shell's pages.
using Android.OS;
using Android.Runtime;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application, IPlatformApplication
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership)
        {
            Current = this;
        }

        public static MauiApplication Current { get; private set; } = null!;

        public IServiceProvider Services { get; protected set; } = null!;

        public IApplication Application { get; protected set; } = null!;

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            DispatcherProvider.SetCurrent(new StandInDispatcherProvider());
            IPlatformApplication.Current = this;
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity
    {
        /// <summary>The window this activity shows.</summary>
        public Window Window { get; private set; } = null!;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var context = new MauiContext(MauiApplication.Current.Services);
            Window = (Window)MauiApplication.Current.Application.CreateWindow(new ActivationState(context));
            Window.Handler = new StandInWindowHandler(context);
            Window.Page!.Loaded += (s, e) => { };
            if (Window.Page is Shell shell)
            {
                shell.Navigated += (s, e) => ShowCurrentPage(shell);
                ShowCurrentPage(shell);
            }

            IWindow window = Window;
            window.Created();
            window.Activated();
            window.Resumed();
        }

        /// <summary>Realizes the page of the shell's current content, as a platform showing it would.</summary>
        private static void ShowCurrentPage(Shell shell)
        {
            if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
            {
                content.GetOrCreateContent();
            }
        }

        /// <summary>Leaving the app: the window stops.</summary>
        public void Stop()
        {
            IWindow window = Window;
            window.Deactivated();
            window.Stopped();
        }
    }

    /// <summary>A window handler over a plain object: it carries the MauiContext with the app's services.</summary>
    internal class StandInWindowHandler : ElementHandler<IWindow, object>
    {
        public StandInWindowHandler(IMauiContext context) : base(ElementHandler.ElementMapper)
        {
            SetMauiContext(context);
        }

        protected override object CreatePlatformElement() => new();
    }

    /// <summary>Runs dispatched work at once on the calling thread; timers on the thread pool.</summary>
    internal class StandInDispatcher : IDispatcher
    {
        public bool IsDispatchRequired => false;

        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => action());
            return true;
        }

        public IDispatcherTimer CreateTimer() => new StandInDispatcherTimer();
    }

    internal class StandInDispatcherTimer : IDispatcherTimer
    {
        private System.Threading.Timer? timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;

        public event EventHandler? Tick;

        public void Start() => timer ??= new System.Threading.Timer(_ =>
        {
            Tick?.Invoke(this, EventArgs.Empty);
            if (!IsRepeating)
            {
                Stop();
            }
        }, null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    internal class StandInDispatcherProvider : IDispatcherProvider
    {
        private readonly IDispatcher dispatcher = new StandInDispatcher();

        public IDispatcher GetForCurrentThread() => dispatcher;
    }
}
