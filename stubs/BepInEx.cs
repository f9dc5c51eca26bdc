// Stand-in for BepInEx, the plug-in loader, which can't be had here: only what src/Plugin.cs calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;

namespace BepInEx
{
    public class BepInPlugin(string guid, string name, string version) : Attribute
    {
        public readonly string GUID = guid, Name = name, Version = version;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { SoftDependency }

        /// <summary>
        /// The arguments are dropped here, unlike BepInEx, which keeps them readable.
        /// </summary>
        public BepInDependency(string guid, DependencyFlags flags)
        {
        }
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected ConfigFile Config { get; }
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            var info = GetType().GetCustomAttribute<BepInPlugin>();
            // BepInEx keeps it under the game's folder; here that is the current one.
            Config = new ConfigFile("BepInEx/config/" + info.GUID + ".cfg");
            Logger = new ManualLogSource(info.Name);
        }
    }

    public class ManualLogSource(string source)
    {
        public void LogInfo(object data) => Console.WriteLine("[Info   :" + source + "] " + data);
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        // "Section.Key" to the text that the file gives.
        private readonly Dictionary<string, string> values = new();

        public ConfigFile(string path)
        {
            // A missing file means all defaults.
            if (!File.Exists(path)) return;
            string section = "";
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith('[')) section = line.Trim('[', ']');
                else if (eq > 0 && !line.StartsWith('#'))
                    values[section + "." + line[..eq].Trim()] = line[(eq + 1)..].Trim();
            }
        }

        /// <summary>
        /// Bind here never writes the file and drops the description, unlike BepInEx, which saves
        /// missing entries with their defaults and descriptions.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
            new ConfigEntry<T> { Value = values.TryGetValue(section + "." + key, out var text)
                ? (T)Convert.ChangeType(text, typeof(T)) : defaultValue };
    }

    public class ConfigEntry<T>
    {
        public T Value;
    }
}
