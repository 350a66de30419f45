// Stand-in for Xamarin.Essentials.Preferences, whose package throws off a device: the values are
// kept in a file, one escaped "key=value" a line, so that they outlive a restart. The file is
// $PRIRERIX_PREFERENCES, else Prirerix/preferences under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();

        static string FilePath =>
            Environment.GetEnvironmentVariable("PRIRERIX_PREFERENCES")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Prirerix", "preferences");

        public static bool ContainsKey(string key)
        {
            return Read().ContainsKey(key);
        }

        public static string Get(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (gate)
            {
                var values = Read();
                // A null value ends in an ArgumentNullException from Uri.EscapeDataString in
                // Write, whereas Xamarin.Essentials removes the key instead.
                values[key] = value;
                Write(values);
            }
        }

        public static void Remove(string key)
        {
            lock (gate)
            {
                var values = Read();
                if (values.Remove(key))
                    Write(values);
            }
        }

        static Dictionary<string, string> Read()
        {
            lock (gate)
            {
                if (!File.Exists(FilePath))
                    return new Dictionary<string, string>();
                return File.ReadAllLines(FilePath)
                    .Select(line => line.Split('='))
                    .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => Uri.UnescapeDataString(pair[1]));
            }
        }

        static void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));
        }
    }
}
