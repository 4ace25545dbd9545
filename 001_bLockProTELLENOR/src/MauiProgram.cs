using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using bLockPro_TELLENOR.ViewModels;
using bLockPro_TELLENOR.Views;
using bLockShared.Popups;
using bLockShared.Services;
using bLockShared.ViewModels;
using bLockShared.Views;
using CommunityToolkit.Maui;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API;
using DraneTra.ClientLibrary.API.v1;
using Microsoft.Extensions.Localization;
using Microsoft.Maui.LifecycleEvents;
using Plugin.LocalNotification;
using SkiaSharp.Views.Maui.Controls.Hosting;
using ZXing.Net.Maui.Controls;

namespace bLockPro_TELLENOR;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseBarcodeReader()
            .UseMauiCommunityToolkit()
            .UseSkiaSharp()
            .UseLocalNotification()
            .ConfigureLifecycleEvents(events =>
            {
#if ANDROID
                    events.AddAndroid(platform =>
                    {
                        platform.OnActivityResult((activity, rc, result, data) =>
                        {
                            Microsoft.Identity.Client.AuthenticationContinuationHelper
                                .SetAuthenticationContinuationEventArgs(rc, result, data);
                        });
                    });
#endif
            })
            .ConfigureFonts(fonts => { fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular"); fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold"); });

        builder.Services.AddLocalization();
        builder.Services.AddSingleton<ICommunicationService>(new CommunicationService("", null));
        builder.Services.AddSingleton<IAccessControlUnitsApi, AccessControlUnitsApi>();
        builder.Services.AddSingleton<IAuthenticationApi, AuthenticationApi>();
        builder.Services.AddSingleton<IClientSettingsApi, ClientSettingsApi>();
        builder.Services.AddSingleton<IDeviceTokensApi, DeviceTokensApi>();
        builder.Services.AddSingleton<ILocksApi, LocksApi>();
        builder.Services.AddSingleton<ILockAccessApi, LockAccessApi>();
        builder.Services.AddSingleton<ILockAccessLogsApi, LockAccessLogsApi>();
        builder.Services.AddSingleton<IMeApi, MeApi>();
        builder.Services.AddSingleton<INotificationsApi, NotificationsApi>();
        builder.Services.AddSingleton<IOrganisationsApi, OrganisationsApi>();
        builder.Services.AddSingleton<IServerInfoApi, ServerInfoApi>();
        builder.Services.AddSingleton<IUsersApi, UsersApi>();
        builder.Services.AddSingleton<IApplicationSettings, Services.TellenorApplicationSettings>();
        builder.Services.AddSingleton<IAuthenticationService, AuthenticationService>();
        builder.Services.AddSingleton<IDeviceInfoService, bLockShared.Platforms.DeviceInfoService>();
        builder.Services.AddSingleton<ISettingsService, SettingsService>();
        builder.Services.AddSingleton<ISynchronizationService, SynchronizationService>();
        builder.Services.AddSingleton<IBleCommunicationService, BleCommunicationService>();
        builder.Services.AddSingleton<BaseServices>();

        builder.Services.AddSingleton<LoginPage>();
        builder.Services.AddSingleton<LoginPageViewModel>();
        builder.Services.AddSingleton<AccountPage>();
        builder.Services.AddSingleton<AccountPageViewModel>();
        builder.Services.AddSingleton<OwnUserGroupsPage>();
        builder.Services.AddSingleton<OwnUserGroupsPageViewModel>();
        builder.Services.AddSingleton<OwnUserRolesPage>();
        builder.Services.AddSingleton<OwnUserRolesPageViewModel>();
        builder.Services.AddSingleton<OwnAccessLogsPage>();
        builder.Services.AddSingleton<OwnAccessLogsPageViewModel>();
        builder.Services.AddSingleton<OwnAccessibleLocksListPage>();
        builder.Services.AddSingleton<OwnAccessibleLocksListPageViewModel>();
        builder.Services.AddSingleton<OwnAccessibleLocksDetailsPage>();
        builder.Services.AddSingleton<OwnAccessibleLocksDetailsPageViewModel>();
        builder.Services.AddSingleton<SettingsPage>();
        builder.Services.AddSingleton<SettingsPageViewModel>();
        builder.Services.AddTransient<NearbyLocksPage>(); // must be transient because disabling ble object will disable ble entirely
        builder.Services.AddSingleton<NearbyLocksPageViewModel>();
        builder.Services.AddSingleton<TellenorQuickConnectPage>();
        builder.Services.AddSingleton<QuickConnectPageViewModel>();
        builder.Services.AddSingleton<DeviceSettingsPage>();
        builder.Services.AddSingleton<DeviceSettingsPageViewModel>();
        builder.Services.AddTransient<LockAccessPage>(); // must be transient because disabling ble object will disable ble entirely
        builder.Services.AddSingleton<LockAccessPageViewModel>();
        builder.Services.AddSingleton<NotificationPage>();
        builder.Services.AddSingleton<NotificationPageViewModel>();



        builder.Services.AddSingleton<BlankBlePage>();
        builder.Services.AddSingleton<BlankBlePageViewModel>();
        builder.Services.AddSingleton<PrivacyPolicyGalnerelEN>();
        builder.Services.AddSingleton<AboutPopupViewModel>();
        builder.Services.AddSingleton<ForgotPasswordPopupViewModel>();
        builder.Services.AddTransient<ChangePasswordPopupViewModel>();
        return builder.Build();
    }
}
