// Stand-in for the phone that runs the Android app. It starts the [Activity(MainLauncher = true)]
// class as Android does (creates it, calls OnCreate) on its main thread, whose queue it runs,
// shows the screen as text (the visible elements, numbered) and takes touches, picks and the back
// key. Before the app starts, all HTTP goes to its local web stand-in (Web.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using FFImageLoading.Forms;
using Xam.Plugins.VideoPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Stubs.Device
{
    public sealed class Phone
    {
        readonly List<Element> shown = new List<Element>();

        public Activity Activity { get; private set; }

        public Page Page => Xamarin.Forms.Application.Current.MainPage;

        /// <summary>Starts the phone's web on webFolder and its main thread, then launches the app.</summary>
        public static Phone Start(Assembly app, string webFolder)
        {
            WebRequest.DefaultWebProxy = new WebProxy(Web.Start(webFolder));
            new Thread(Looper.Loop) { Name = "main", IsBackground = true }.Start();
            var phone = new Phone();
            phone.OnMain(() => phone.Launch(app));
            return phone;
        }

        void Launch(Assembly app)
        {
            // Single throws unless exactly one type is marked MainLauncher, while Android gives
            // each such activity its own launcher entry.
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity = (Activity)System.Activator.CreateInstance(launcher);
            launcher.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activity, new object[] { null });
        }

        /// <summary>Runs work on the main thread and waits for it, passing on what it throws.</summary>
        public T OnMain<T>(Func<T> work)
        {
            if (Thread.CurrentThread == Looper.MainLooper.Thread)
                return work();
            var done = new TaskCompletionSource<T>();
            Looper.MainLooper.Post(_ =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (TargetInvocationException e)
                {
                    done.SetException(e.InnerException);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task.GetAwaiter().GetResult();
        }

        public void OnMain(Action work)
        {
            OnMain(() =>
            {
                work();
                return 0;
            });
        }

        public string Screen()
        {
            return OnMain(Draw);
        }

        /// <summary>Taps the element of that number on the last screen, or the first that shows target.</summary>
        public void Tap(string target)
        {
            OnMain(() =>
            {
                if (!(Find(target) is IButtonController button))
                    throw new ArgumentException(target + " can't be tapped");
                // Raises only Clicked, whereas a touch on an Android button also raises Pressed
                // and Released.
                button.SendClicked();
            });
        }

        public void Pick(string item)
        {
            OnMain(() =>
            {
                Draw();
                var picker = shown.OfType<Picker>().FirstOrDefault() ?? throw new ArgumentException("no picker on the screen");
                int index = picker.Items.IndexOf(item);
                // Sets the index at once, with no picker dialog opened or closed as on a device.
                picker.SelectedIndex = index >= 0 ? index : throw new ArgumentException("the picker has no " + item);
            });
        }

        public void Back()
        {
            OnMain(() => Activity.OnBackPressed());
        }

        Element Find(string target)
        {
            if (int.TryParse(target, out int number))
                return number >= 1 && number <= shown.Count ? shown[number - 1] : throw new ArgumentException("no element " + number);
            Draw();
            return shown.FirstOrDefault(e => Describe(e).Contains(target)) ?? throw new ArgumentException("nothing on the screen shows " + target);
        }

        string Draw()
        {
            shown.Clear();
            var screen = new StringBuilder("== " + Activity.GetType().GetCustomAttribute<ActivityAttribute>().Label);
            if (Activity.Window.Flags.HasFlag(WindowManagerFlags.KeepScreenOn))
                screen.Append(" (screen kept on)");
            screen.AppendLine(" ==");
            Draw(Page, screen);
            return screen.ToString();
        }

        void Draw(Element element, StringBuilder screen)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            string line = Describe(element);
            if (line != null)
            {
                shown.Add(element);
                screen.Append($"{shown.Count,3} {line}");
                if (element.Parent is Grid)
                    screen.Append($" @{Grid.GetRow(element)},{Grid.GetColumn(element)}");
                screen.AppendLine();
            }
            foreach (var child in element.LogicalChildren)
                Draw(child, screen);
        }

        static string Describe(Element element)
        {
            switch (element)
            {
                case VisualElement visual when Platform.GetRenderer(visual)?.View != null:
                    return "native " + Platform.GetRenderer(visual).View;
                case Button button:
                    return $"button \"{button.Text.Replace(Environment.NewLine, " ")}\" {Name(button.BackgroundColor)}";
                case ImageButton image:
                    return "image " + Name(image.Source);
                case Picker picker:
                    return $"picker \"{picker.Title}\": {picker.SelectedItem ?? "-"} [{string.Join(", ", picker.Items)}]";
                case VideoPlayer player:
                    return $"video {player.VideoSource} {player.MediaState}";
                case CachedImage image:
                    return "image " + Name(image.Source);
                default:
                    return null;
            }
        }

        static string Name(ImageSource source)
        {
            return (source as FileImageSource)?.File ?? source?.ToString();
        }

        static string Name(Color color)
        {
            return typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(Color) && (Color)f.GetValue(null) == color)?.Name ?? color.ToHex();
        }
    }
}
