// Stands in for Xamarin.Essentials.Preferences: values kept in a JSON file under the user's local application data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object locker = new object();
        static Dictionary<string, string> values;

        /// <summary>
        /// Values persist in this single JSON file, shared by every run on the machine.
        /// Xamarin.Essentials keeps them in the platform's own store instead.
        /// </summary>
        static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Braveno", "preferences.json");

        public static string Get(string key, string defaultValue)
        {
            lock (locker)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static int Get(string key, int defaultValue)
        {
            lock (locker)
                return Load().TryGetValue(key, out var value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)
                    ? number : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (locker)
            {
                if (value == null)
                    Load().Remove(key);
                else
                    Load()[key] = value;
                Save();
            }
        }

        public static void Set(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Remove(string key)
        {
            lock (locker)
            {
                if (Load().Remove(key))
                    Save();
            }
        }

        static Dictionary<string, string> Load()
        {
            // The file is read once per process and cached, so changes made to it from outside are
            // not seen.
            if (values == null)
                values = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
            return values;
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
