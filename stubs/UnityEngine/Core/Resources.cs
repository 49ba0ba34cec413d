// Stand-in for UnityEngine.Resources and TextAsset: Load reads a text file from the Resources folder shipped beside
// the game (a missing asset gives null); FindObjectsOfTypeAll includes inactive objects.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] content;

        internal TextAsset(byte[] bytes)
        {
            content = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(content); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };

        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = textExtensions.Select(e => Path.Combine(root, path + e)).FirstOrDefault(File.Exists);
            // Only files with these extensions load, always as a TextAsset, so any other type
            // gives null; Unity also loads prefabs, textures and other asset kinds.
            if (file == null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.FindObjects(typeof(T), true).Cast<T>().ToArray();
        }
    }
}
