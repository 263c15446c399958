// Stand-in for Xam.Plugins.Settings (Plugin.Settings): CrossSettings.Current with the string and
// bool GetValueOrDefault/AddOrUpdateValue the app calls. The values are kept in a plain file, one
// "key<TAB>value" a line, read on every get and rewritten on every change, so they outlive the
// program like a phone's settings do. The file is CrossSettings.FilePath (the device stand-in sets
// it), by default settings.txt under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static string FilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FENREVIA.OfertasApp", "settings.txt");

        public static ISettings Current { get; } = new FileSettings();

        class FileSettings : ISettings
        {
            static readonly object Gate = new object();

            public string GetValueOrDefault(string key, string defaultValue)
                => Read().TryGetValue(key, out var v) ? v : defaultValue;

            public bool GetValueOrDefault(string key, bool defaultValue)
                => Read().TryGetValue(key, out var v) && bool.TryParse(v, out var b) ? b : defaultValue;

            public bool AddOrUpdateValue(string key, string value)
            {
                lock (Gate)
                {
                    var all = Read();
                    all[key] = value ?? "";
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                    var lines = new List<string>();
                    foreach (var kv in all) lines.Add(kv.Key + "\t" + Escape(kv.Value));
                    File.WriteAllLines(FilePath, lines);
                    return true;
                }
            }

            public bool AddOrUpdateValue(string key, bool value) => AddOrUpdateValue(key, value.ToString());

            static Dictionary<string, string> Read()
            {
                lock (Gate)
                {
                    var all = new Dictionary<string, string>();
                    if (!File.Exists(FilePath)) return all;
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) all[line.Substring(0, tab)] = Unescape(line.Substring(tab + 1));
                    }
                    return all;
                }
            }

            static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");

            static string Unescape(string s)
            {
                var sb = new System.Text.StringBuilder();
                for (int i = 0; i < s.Length; i++)
                {
                    if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
                }
                return sb.ToString();
            }
        }
    }
}
