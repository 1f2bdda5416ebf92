// Stands in for the compiled resources of an Android app: reads the app's Resources/values*/strings.xml, Resources/layout/*.xml and Properties/AndroidManifest.xml copied beside its assembly, by the names in its Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Runtime
{
    static class ResourceFiles
    {
        static readonly XNamespace sAndroid = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, string> sLayoutTags;

        /// <summary>The app's generated Resource class (not Android.Resource).</summary>
        static Type ResourceClass =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null && t.Namespace != "Android" && t.GetNestedType("Id") != null);

        /// <summary>The name of the constant of that kind ("String", "Id", "Layout") with that value, or null.</summary>
        public static string NameOf(string kind, int id) =>
            ResourceClass?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;

        static string Folder
        {
            get
            {
                var r = ResourceClass;
                var dir = r == null || string.IsNullOrEmpty(r.Assembly.Location) ? AppContext.BaseDirectory : Path.GetDirectoryName(r.Assembly.Location);
                return Path.Combine(dir, "Resources");
            }
        }

        /// <summary>The string of that name for the language (values-xx first, then values), or null.</summary>
        public static string String(string name, string language)
        {
            foreach (var dir in new[] { "values-" + language, "values" })
            {
                var file = Path.Combine(Folder, dir, "strings.xml");
                if (!File.Exists(file)) continue;
                var e = XDocument.Load(file).Root.Elements("string").FirstOrDefault(x => (string)x.Attribute("name") == name);
                if (e != null) return e.Value.Replace("\\'", "'").Replace("\\n", "\n");
            }
            return null;
        }

        /// <summary>Gives a view just made the android:visibility and android:text that the layout of that id sets for the view's id.</summary>
        public static void Apply(Android.Views.View view, int layoutId)
        {
            var layout = NameOf("Layout", layoutId);
            var name = NameOf("Id", view.Id);
            var file = Path.Combine(Folder, "layout", layout + ".xml");
            if (layout == null || name == null || !File.Exists(file)) return;
            var e = XDocument.Load(file).Descendants().FirstOrDefault(x => ((string)x.Attribute(sAndroid + "id"))?.EndsWith("/" + name) == true);
            var visibility = (string)e?.Attribute(sAndroid + "visibility");
            if (visibility != null) view.Visibility = (Android.Views.ViewStates)Enum.Parse(typeof(Android.Views.ViewStates), visibility, true);
            if (view is Android.Widget.TextView text && e?.Attribute(sAndroid + "text") != null) text.Text = (string)e.Attribute(sAndroid + "text");
        }

        /// <summary>The package name that the app's Properties/AndroidManifest.xml, copied beside its assembly, gives.</summary>
        public static string Package => (string)XDocument.Load(Path.Combine(Folder, "..", "Properties", "AndroidManifest.xml")).Root.Attribute("package");

        /// <summary>The element name the layouts give the view of that id (e.g. "ProgressBar"), or null.</summary>
        public static string LayoutTag(int id)
        {
            var name = NameOf("Id", id);
            if (name == null) return null;
            if (sLayoutTags == null)
            {
                var tags = new Dictionary<string, string>();
                var dir = Path.Combine(Folder, "layout");
                if (Directory.Exists(dir))
                    foreach (var file in Directory.GetFiles(dir, "*.xml"))
                        foreach (var e in XDocument.Load(file).Descendants())
                        {
                            var v = (string)e.Attribute(sAndroid + "id");
                            if (v != null) tags[v.Substring(v.IndexOf('/') + 1)] = e.Name.LocalName;
                        }
                sLayoutTags = tags;
            }
            return sLayoutTags.TryGetValue(name, out var tag) ? tag : null;
        }
    }
}
