// Stand-in for the parts of Android (Mono.Android) that Prirerix calls. There is no Android on
// this machine: the device stand-in (stubs/Device) plays the phone and drives these types.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public string Icon { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public string Label { get; set; }
    }

    public class Application : Content.Context
    {
        public static Content.Context Context { get; } = new Application();
    }

    public class Activity : Content.Context
    {
        public Views.Window Window { get; } = new Views.Window();
        public Content.Res.AssetManager Assets { get; } = new Content.Res.AssetManager();
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            IsFinishing = true;
        }

        public void FinishAffinity()
        {
            Finish();
        }
    }
}

namespace Android.Content
{
    public abstract class Context
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        FullSensor = 10,
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's assets; the app only hands it on.</summary>
    public sealed class AssetManager
    {
    }
}

namespace Android.Graphics
{
    /// <summary>Present so that <c>using Android.Graphics;</c> resolves.</summary>
    public struct Color
    {
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }

    public static class Process
    {
        public static int MyPid()
        {
            return System.Diagnostics.Process.GetCurrentProcess().Id;
        }

        public static void KillProcess(int pid)
        {
            System.Diagnostics.Process.GetProcessById(pid).Kill();
        }
    }

    /// <summary>
    /// The main thread's message queue, also its SynchronizationContext, as on Android: whoever
    /// plays the phone calls Loop on the thread that is to be the main thread.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static Looper MainLooper { get; } = new Looper();

        public Thread Thread { get; private set; }

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(() => d(state));
        }

        public static void Loop()
        {
            MainLooper.Thread = Thread.CurrentThread;
            SetSynchronizationContext(MainLooper);
            foreach (var message in MainLooper.queue.GetConsumingEnumerable())
                message();
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Resource ids are fixed when aapt runs at build time: nothing to update.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Content.Context context)
        {
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
    }

    public sealed class Window
    {
        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }
    }
}

namespace Android.Widget
{
    public class RelativeLayout : Views.View
    {
        public RelativeLayout(Content.Context context) : base(context)
        {
        }
    }
}
