// Stand-in for the BepInEx mod loader: the members the plugin calls, doing their work in small.
// Settings live in BepInEx/config/<GUID>.cfg under the working folder; the log goes to the console.
using System.Globalization;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public readonly string GUID = GUID, Name = Name, Version = Version;
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Logger = new ManualLogSource(info.Name);
            Config = new ConfigFile($"BepInEx/config/{info.GUID}.cfg");
        }

        protected ManualLogSource Logger { get; }
        protected ConfigFile Config { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
        public void LogWarning(object data) => Console.WriteLine($"[Warning:{sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string, string), string> saved = new();
        private readonly List<(string section, string text)> entries = new();

        // Reads the `key = value` lines saved under each [section] of the file.
        public ConfigFile(string path)
        {
            this.path = path;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var section = "";
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : [])
            {
                var text = line.Trim();
                if (text.StartsWith('[') && text.EndsWith(']'))
                    section = text[1..^1];
                else if (!text.StartsWith('#') && text.IndexOf('=') is var eq && eq > 0)
                    saved[(section, text[..eq].Trim())] = text[(eq + 1)..].Trim();
            }
        }

        // The saved value of section/key, else the default; then writes every bound entry back.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            var entry = new ConfigEntry<T> { Description = configDescription };
            entry.Value = saved.TryGetValue((section, key), out var text)
                ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture)
                : defaultValue;
            // Binding the same section and key twice adds a second entry and a second line here,
            // unlike BepInEx, which returns the entry already bound.
            entries.Add((section, $"\n## {configDescription.Description}\n{key} = {Convert.ToString(entry.Value, CultureInfo.InvariantCulture)}"));
            File.WriteAllLines(path, entries.GroupBy(e => e.section, e => e.text).Select(g => $"[{g.Key}]{string.Concat(g)}\n"));
            return entry;
        }
    }

    public sealed class ConfigEntry<T>
    {
        private T value;

        public ConfigDescription Description { get; init; }

        public T Value
        {
            get => value;
            // Setting a value here neither saves the file nor raises a change event, unlike
            // BepInEx.
            set => this.value = Description.AcceptableValues is AcceptableValueRange<T> range ? range.Clamp(value) : value;
        }
    }

    public class ConfigDescription(string description, object acceptableValues, params object[] tags)
    {
        public string Description => description;
        public object AcceptableValues => acceptableValues;
        public object[] Tags => tags;
    }

    public class AcceptableValueRange<T>(T minValue, T maxValue)
    {
        public T Clamp(T value) =>
            Comparer<T>.Default.Compare(value, minValue) < 0 ? minValue : Comparer<T>.Default.Compare(value, maxValue) > 0 ? maxValue : value;
    }
}
