/*
 * Android entry activity that, when opened with a view intent for a content or file URI ending in
 * .invite, copies that data into a file in the user profile folder and passes its path to the
 * shared application settings for import. OnCreate and OnNewIntent both run TryImportData, and
 * ImportServers runs from its finally block, so it is reached whatever happens in the copy.
 * ImportServers skips an empty path, then shows a success or failure alert and, on success,
 * broadcasts an InviteFileImportedMessage.
 */
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.OS;
using Android.Runtime;
using System;
using System.IO;
using Android.Webkit;
using Android.Net;
using Java.IO;
using File = Java.IO.File;
using Path = System.IO.Path;
using Console = System.Console;
using Environment = System.Environment;

namespace bLockPro_TELLENOR;

[IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault }, DataMimeType = "application/*", DataSchemes = new[] { "content", "file" }, DataHost = "*", DataPathPattern = ".*\\.invite")]
[Activity(Theme = "@style/Maui.SplashTheme", Exported = true, MainLauncher = true, LaunchMode = LaunchMode.SingleInstance, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, ScreenOrientation = ScreenOrientation.Portrait)]
public class MainActivity : MauiAppCompatActivity
{
    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Gives the fingerprint plugin a callback that returns this activity.
        Plugin.Fingerprint.CrossFingerprint.SetCurrentActivityResolver(() => this);
        TryImportData();
    }

    protected override void OnNewIntent(Intent intent)
    {
        base.OnNewIntent(intent);
        Console.WriteLine("OnNewIntent");
        // Because of SingleInstance, a later intent arrives here instead of starting a new
        // activity, and Intent still holds the old one, so it is replaced before TryImportData
        // reads it.
        Intent = intent;
        TryImportData();
    }

    private void TryImportData()
    {
        // Stays empty unless the copy finishes, so a non-view launch or a failed copy leads
        // ImportServers to skip the import.
        string? filePath = "";
        try
        {
            var action = Intent.Action;
            if(action == Intent.ActionView)
            {
                Console.WriteLine("OnNewIntent: " + action);
                var data = Intent.Data;
                Console.WriteLine(data.EncodedPath);
                Console.WriteLine(data.Path);

                Console.WriteLine(new File(data.EncodedPath).Path);
                try
                {
                    var f = new File(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "file.invite"));
                    // If the file already exists, CreateNewFile leaves it, and the
                    // FileOutputStream below overwrites the earlier copy.
                    f.CreateNewFile();

                    using (var inputStream = ContentResolver.OpenInputStream(data))
                    {
                        using OutputStream output = new FileOutputStream(f);
                        byte[] buffer = new byte[1024];
                        int length;
                        // Read returns -1 at end of stream. A 2500-byte file is copied in chunks
                        // of 1024, 1024 and 452 bytes.
                        while ((length = inputStream.Read(buffer)) > 0)
                        {
                            output.Write(buffer, 0, length);
                        }
                        filePath = f.Path;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }
        catch { }
        finally
        {
            ImportServers(filePath);
        }
    }

    private void ImportServers(string? import)
    {
        try
        {
            var appSettings = bLockShared.Services.ServiceHelper.GetService<bLockShared.Services.IApplicationSettings>();
            if (!string.IsNullOrWhiteSpace(import) && appSettings != null)
            {
                // A false result and any thrown exception both end in the long failure alert.
                if (appSettings.TryImportInvitationFile(import))
                {
                    bLockShared.Services.MessageService.ShortAlertKey("FileImportSuccess");
                    CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send(new bLockShared.Messages.InviteFileImportedMessage("File imported"));
                }
                else
                {
                    bLockShared.Services.MessageService.LongAlertKey("FileImportFail");
                }
            }
        }
        catch
        {
            bLockShared.Services.MessageService.LongAlertKey("FileImportFail");
        }
    }
}
