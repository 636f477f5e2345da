// Stand-in for the Unity engine's Resources and TextAsset: text files and PNGs from the Resources
// folder beside the build (path without extension), and prefabs registered by a test.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes" };

        /// <summary>Host: an object (a prefab) that Resources.Load finds under this path.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Load(string path, Type type)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) return asset;
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in textExtensions)
                {
                    if (File.Exists(basePath + extension)) return new TextAsset(File.ReadAllText(basePath + extension)) { name = Path.GetFileName(path) };
                }
            }
            if (File.Exists(basePath + ".png"))
            {
                var texture = new Texture2D(2, 2) { name = Path.GetFileName(path) };
                texture.LoadImage(File.ReadAllBytes(basePath + ".png"));
                if (type.IsAssignableFrom(typeof(Texture2D))) return texture;
                // Any PNG can be loaded as a sprite here, covering the whole image with a centred
                // pivot; Unity returns a sprite only for a texture imported as one.
                if (type == typeof(Sprite))
                {
                    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    sprite.name = texture.name;
                    return sprite;
                }
            }
            return null;
        }

        internal static void Reset() { registered.Clear(); }
    }
}
