using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Stubs.Device;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prirerix.Tests
{
    /// <summary>
    /// One phone with the app for the whole test process, as MainPage keeps its state in statics;
    /// its preferences live in a fresh file and its screen output is kept.
    /// </summary>
    public sealed class PhoneFixture
    {
        readonly StringWriter output = new StringWriter();

        public PhoneFixture()
        {
            Environment.SetEnvironmentVariable("PRIRERIX_PREFERENCES", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".preferences"));
            Console.SetOut(TextWriter.Synchronized(output));
            Phone = Phone.Start(Assembly.Load("PrirerixDroid"), Path.Combine(AppContext.BaseDirectory, "web"));
        }

        public Phone Phone { get; }

        /// <summary>What the phone printed besides its screens, read on its main thread.</summary>
        public string Output => Phone.OnMain(() => output.ToString());

        /// <summary>The lines of a screen that match a regular expression.</summary>
        public static string[] Lines(string screen, string pattern)
        {
            return screen.Split('\n').Where(line => Regex.IsMatch(line, pattern)).ToArray();
        }

        /// <summary>What read gives once it is done, or after five seconds.</summary>
        public static T WaitFor<T>(Func<T> read, Func<T, bool> done)
        {
            var clock = Stopwatch.StartNew();
            T seen;
            while (!done(seen = read()) && clock.Elapsed < TimeSpan.FromSeconds(5))
                Thread.Sleep(20);
            return seen;
        }

        /// <summary>Back to the full grid, whatever the last test left.</summary>
        public void Reset()
        {
            if (!Phone.Screen().Contains("picker"))
                Phone.Back();
            Phone.Pick("TumKanallar");
        }
    }

    [CollectionDefinition("phone")]
    public sealed class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }
}
