// Stand-in helper: the text file under FileSystem.AppDataDirectory that keeps Preferences and SecureStorage.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Xamarin.Essentials
{
    /// <summary>One "key TAB value" line per entry; tabs, newlines and backslashes are escaped.</summary>
    class KeyValueFile
    {
        /// <summary>
        /// Keeps all entries in memory for one data-folder path and rewrites the whole file on each
        /// Set or Clear; unlike the device stores, values sit in plain text.
        /// </summary>
        readonly string name;
        string loadedPath;
        Dictionary<string, string> values;

        public KeyValueFile(string name)
        {
            this.name = name;
        }

        public string Get(string key)
        {
            lock (this)
                return Load().TryGetValue(key, out var v) ? v : null;
        }

        public bool Contains(string key)
        {
            lock (this)
                return Load().ContainsKey(key);
        }

        public void Set(string key, string value)
        {
            lock (this)
            {
                // A null value removes the key, and SecureStorage.SetAsync hands its value
                // straight here, so null removes there too where the library's SecureStorage
                // throws.
                if (value == null)
                    Load().Remove(key);
                else
                    Load()[key] = value;
                Save();
            }
        }

        public void Clear()
        {
            lock (this)
            {
                Load().Clear();
                Save();
            }
        }

        /// <summary>Reads the file again when the data folder changed (TORRERIA_DATA set later).</summary>
        Dictionary<string, string> Load()
        {
            string path = Path.Combine(FileSystem.AppDataDirectory, name);
            if (path == loadedPath)
                return values;
            values = new Dictionary<string, string>();
            loadedPath = path;
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0)
                        values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
            return values;
        }

        void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in values)
                sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(loadedPath, sb.ToString(), Encoding.UTF8);
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                    sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }
}
