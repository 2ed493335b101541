// Stand-in for the engine's Resources.Load and TextAsset (files under the build output's Resources folder).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;
        private readonly byte[] raw;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            content = text ?? string.Empty;
        }

        internal TextAsset(string text, byte[] bytes)
        {
            content = text ?? string.Empty;
            raw = bytes;
        }

        public string text
        {
            get { return content; }
        }

        public byte[] bytes
        {
            get { return raw != null ? (byte[])raw.Clone() : Encoding.UTF8.GetBytes(content); }
        }

        public override string ToString()
        {
            return content;
        }
    }

    public static class Resources
    {
        // Path is relative to the Resources folder, without extension, '/' separated.
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            // In the engine this loads an asset of any type; here the type check below lets
            // through only a text file, so the result is a TextAsset or null.
            return Load(path, typeof(Object));
        }

        // Only text assets can be loaded; a missing file gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path) || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            byte[] data = File.ReadAllBytes(file);
            string text;
            using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
            {
                text = reader.ReadToEnd();
            }
            TextAsset asset = new TextAsset(text, data);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        private static string FindFile(string path)
        {
            string relative = path.Replace('\\', '/').Trim('/');
            int slash = relative.LastIndexOf('/');
            string folderPart = slash >= 0 ? relative.Substring(0, slash) : string.Empty;
            string baseName = slash >= 0 ? relative.Substring(slash + 1) : relative;

            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (folderPart.Length > 0)
            {
                folder = Path.Combine(folder, folderPart.Replace('/', Path.DirectorySeparatorChar));
            }
            if (!Directory.Exists(folder))
            {
                return null;
            }

            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (Path.GetFileNameWithoutExtension(f) == baseName)
                {
                    return f;
                }
            }
            return null;
        }
    }
}
