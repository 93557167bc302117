// Stand-in for the COM library IWshRuntimeLibrary (Windows Script Host shell), which has no package.
// Only the members that TorroRia.Common.Util.CommonUtil calls. A shortcut is kept as a plain
// "Key=Value" text file at the shortcut path; CreateShortcut loads an existing one.
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Save writes Key=Value text lines, not the binary shell link that Windows Script Host saves,
    /// so Windows cannot open the file it makes as a shortcut.
    /// </summary>
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        string Arguments { get; set; }
        string Hotkey { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        public object CreateShortcut(string pathLink)
        {
            if (!pathLink.EndsWith(".lnk", System.StringComparison.OrdinalIgnoreCase) && !pathLink.EndsWith(".url", System.StringComparison.OrdinalIgnoreCase))
            {
                throw new System.ArgumentException("The shortcut pathname must end with .lnk or .url.", "pathLink");
            }
            return new WshShortcut(pathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string path;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public WshShortcut(string path)
        {
            this.path = path;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            }
        }

        private string Get(string key) { string v; return values.TryGetValue(key, out v) ? v : ""; }

        public string TargetPath { get { return Get("TargetPath"); } set { values["TargetPath"] = value; } }
        public string Description { get { return Get("Description"); } set { values["Description"] = value; } }
        public string Arguments { get { return Get("Arguments"); } set { values["Arguments"] = value; } }
        public string Hotkey { get { return Get("Hotkey"); } set { values["Hotkey"] = value; } }
        public string WorkingDirectory { get { return Get("WorkingDirectory"); } set { values["WorkingDirectory"] = value; } }
        public string IconLocation { get { return Get("IconLocation"); } set { values["IconLocation"] = value; } }

        public void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(path, lines);
        }
    }
}
