// Stand-in for the Xam.Plugins.VideoPlayer plug-in: a plain player. Play opens VideoSource over
// HTTP off the main thread (Buffering, then Playing when the source answers, Failed when it does
// not or there is none); Pause gives Paused. Each change is raised on the main thread and shown on
// the screen output. It decodes and shows no video.
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xam.Plugins.VideoPlayer
{
    public enum MediaState
    {
        Paused,
        Buffering,
        Caching,
        AsyncCaching,
        Playing,
        Completed,
        Failed,
    }

    public class VideoPlayer : View
    {
        int opening;

        public bool AreControlsDisplayed { get; set; }

        public bool AutoPlay { get; set; }

        public string VideoSource { get; set; }

        public MediaState MediaState { get; private set; }

        public event EventHandler MediaStateChanged;

        public void Play()
        {
            int open = ++opening;
            string source = VideoSource;
            SetState(MediaState.Buffering);
            Task.Run(() =>
            {
                bool answered;
                try
                {
                    using (WebRequest.Create(source).GetResponse())
                        answered = true;
                }
                catch (Exception)
                {
                    answered = false;
                }
                // A later Play or Pause supersedes this opening.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (open == opening)
                        SetState(answered ? MediaState.Playing : MediaState.Failed);
                });
            });
        }

        public void Pause()
        {
            opening++;
            SetState(MediaState.Paused);
        }

        void SetState(MediaState state)
        {
            MediaState = state;
            Console.WriteLine("[player] " + state + " " + VideoSource);
            MediaStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class VideoPlayerRenderer
    {
        /// <summary>The player here needs no renderer, so there is nothing to set up.</summary>
        public static void Init()
        {
        }
    }
}
