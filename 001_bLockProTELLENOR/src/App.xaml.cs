/*
 * Sets shared app-wide options in ServiceHelper at startup, installs the shell as the main page,
 * and tracks whether the window is in the foreground. Tapping or dismissing a local notification
 * clears every notification. When the window stops, the app is marked inactive and the Bluetooth
 * LE connection is dropped. On resume, the app is marked active again and a message is broadcast
 * through the weak-reference messenger so subscribers can react to returning from the background.
 */
using bLockShared.Messages;
using bLockShared.Services;
using CommunityToolkit.Mvvm.Messaging;

namespace bLockPro_TELLENOR;

public partial class App : Application
{
    //-------------------------------------------------------------
    public static Window Window { get; private set; }
    public static Page Main { get; private set; }
    public static object? UIParent { get; set; } = null;
    public App()
    {
        InitializeComponent();
        // Turns off sign-in and manager features, and takes offline mode from the static field
        // below, which is initialized before this constructor runs.
        ServiceHelper.AadEnabled = false;
        ServiceHelper.IsManager = false;
        ServiceHelper.MsalClientId = "";
        ServiceHelper.MsalAppId = "";
        ServiceHelper.UseOfflineMode = _useOfflineMode;
        ServiceHelper.AppActive = true;
        ServiceHelper.AboutAppName = $"Northwind Smart Access Key";
        ServiceHelper.AboutName = $"Northwind Fittings GmbH & Co. KG";
        ServiceHelper.AboutAddress = $"Musterstraße 1\r\n12345 Musterstadt\r\nDeutschland";
        ServiceHelper.AboutMail = $"info@northwind.example";
        ServiceHelper.AboutWebsite = $"https://www.northwind.example";
        ServiceHelper.UseDefaultHandleDescription = false;
        Plugin.LocalNotification.LocalNotificationCenter.Current.NotificationActionTapped += OnNotificationActionTapped;
        AppShell appShell = new AppShell();
        // Main and MainPage hold the same AppShell instance.
        Main = appShell;
        MainPage = appShell;

    }

    void OnNotificationActionTapped(Plugin.LocalNotification.EventArgs.NotificationActionEventArgs e)
    {
        try
        {
            // Both branches do the same work: they cancel scheduled notifications and clear the
            // shown ones.
            if (e.IsDismissed)
            {
                Plugin.LocalNotification.LocalNotificationCenter.Current.CancelAll();
                Plugin.LocalNotification.LocalNotificationCenter.Current.ClearAll();
            }
            else if (e.IsTapped)
            {
                Plugin.LocalNotification.LocalNotificationCenter.Current.CancelAll();
                Plugin.LocalNotification.LocalNotificationCenter.Current.ClearAll();
            }
        }
        catch 
        {
            
        }
    }
    //-------------------------------------------------------------
    protected override Window CreateWindow(IActivationState? activationState)
    {
        var window = base.CreateWindow(activationState);
        // Kept statically so other code can reach the current window.
        Window = window;

        window.Created += (s, e) =>
        {
        };

        window.Resumed += (s, e) =>
        {
            ServiceHelper.AppActive = true;
            WeakReferenceMessenger.Default.Send(new ReturnFromBckgroundMessage("Return"));
        };

        window.Stopped += (s, e) =>
        {
            try
            {
                ServiceHelper.AppActive = false;
                // The disconnect is started without waiting for it, so the handler returns at
                // once, and any exception thrown here is swallowed.
                ServiceHelper.GetService<IBleCommunicationService>().DisconnectAsync();
            }
            catch 
            {
            }
        };

        return window;
    }
    //-------------------------------------------------------------
    private static readonly bool _useOfflineMode = true;
}
