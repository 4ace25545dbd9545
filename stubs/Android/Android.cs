// Stand-in for the Android and Java types that the app names (Mono.Android): called members only.
namespace Android.App
{
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool Exported { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
        public string[]? Categories { get; set; }
        public string? DataMimeType { get; set; }
        public string[]? DataSchemes { get; set; }
        public string? DataHost { get; set; }
        public string? DataPathPattern { get; set; }
    }

    public class Application
    {
        public virtual void OnCreate()
        {
        }
    }

    /// <summary>An activity; the system (the launcher) calls PerformCreate, as Android does.</summary>
    public class Activity
    {
        public Intent Intent { get; set; } = new Intent(Intent.ActionMain);

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public void PerformCreate(Bundle? savedInstanceState) => OnCreate(savedInstanceState!);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }
    }
}

namespace Android.Content
{
    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        public Intent(string action, Android.Net.Uri? data = null)
        {
            Action = action;
            Data = data;
        }

        public string Action { get; }

        public Android.Net.Uri? Data { get; }
    }

    public class ContentResolver
    {
        /// <summary>
        /// Reads the file at the URI's path straight from disk; Android's ContentResolver resolves
        /// the URI by its scheme, so content URIs that other apps serve open there too.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple,
        SingleTop,
        SingleTask,
        SingleInstance
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1
    }
}

namespace Android.Webkit
{
    /// <summary>
    /// Empty here, with none of Android's lookups between file extensions and MIME types.
    /// </summary>
    public class MimeTypeMap
    {
    }
}

namespace Android.Net
{
    /// <summary>A file URI.</summary>
    public class Uri
    {
        /// <summary>
        /// Keeps only a path, with no scheme, host or query as Android's Uri has; FromFile is the
        /// only way to make one.
        /// </summary>
        private Uri(string path) => Path = path;

        public string Path { get; }

        public string EncodedPath => System.Uri.EscapeDataString(Path).Replace("%2F", "/");

        public static Uri FromFile(Java.IO.File file) => new(file.Path);
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) => Path = path;

        public string Path { get; }

        public bool CreateNewFile()
        {
            if (System.IO.File.Exists(Path))
            {
                return false;
            }

            System.IO.File.Create(Path).Dispose();
            return true;
        }
    }

    public abstract class OutputStream : IDisposable
    {
        public abstract void Write(byte[] buffer, int offset, int length);

        public abstract void Dispose();
    }

    /// <summary>Unbuffered, as Java's: each write reaches the file at once.</summary>
    public class FileOutputStream : OutputStream
    {
        private readonly FileStream stream;

        public FileOutputStream(File file) => stream = new FileStream(file.Path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete, 1);

        public override void Write(byte[] buffer, int offset, int length)
        {
            stream.Write(buffer, offset, length);
            stream.Flush();
        }

        public override void Dispose() => stream.Dispose();
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
    }
}
