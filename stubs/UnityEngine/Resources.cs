// Stand-in for the Unity engine: Resources (images, texts and host prefabs), Sprite, Texture2D and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// Loads from EngineHost.ResourcesFolder: path.png as a Sprite (or Texture2D), path.xml/.txt/.json/.bytes
    /// as a TextAsset, else a prefab the host registered. Null when missing; loaded assets are cached.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)) && EngineHost.prefabs.ContainsKey(path))
                return Cached("prefab:" + path, () => BuildPrefab(path));
            string file = Path.Combine(EngineHost.ResourcesFolder, path);
            if (File.Exists(file + ".png"))
            {
                if (type == typeof(Texture2D)) return Cached("texture:" + path, () => Texture2D.FromPng(file + ".png"));
                if (type.IsAssignableFrom(typeof(Sprite)))
                    return Cached("sprite:" + path, () =>
                    {
                        var texture = (Texture2D)Load(path, typeof(Texture2D));
                        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                        sprite.name = texture.name;
                        return sprite;
                    });
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in textExtensions)
                    if (File.Exists(file + ext))
                        return Cached("text:" + path, () => new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) });
            return null;
        }

        static Object Cached(string key, Func<Object> load)
        {
            if (!cache.TryGetValue(key, out Object asset)) cache[key] = asset = load();
            return asset;
        }

        static GameObject BuildPrefab(string path)
        {
            Engine.buildDepth++;
            Engine.prefabDepth++;
            try { return EngineHost.prefabs[path](); }
            finally { Engine.prefabDepth--; Engine.buildDepth--; }
        }

        /// <summary>Assets stay cached here, so there is nothing to unload; the operation is done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
    }

    public enum SpriteMeshType { FullRect, Tight }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>The sprite's area in the texture, in pixels.</summary>
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        /// <summary>Left, bottom, right, top border in pixels (for sliced images).</summary>
        public Vector4 border { get; private set; }
        /// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds => new Bounds((rect.size / 2f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
            SpriteMeshType meshType = SpriteMeshType.FullRect, Vector4 border = default)
        {
            return new Sprite
            {
                texture = texture, rect = rect, border = border, pixelsPerUnit = pixelsPerUnit,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
            };
        }
    }

    /// <summary>Pixels with (0, 0) at the bottom-left, always readable.</summary>
    public class Texture2D : Object
    {
        readonly Color[] pixels;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>The pixel at (x, y); coordinates outside the texture are clamped to its edge.</summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = color;
        }

        public void Apply() { }

        internal static Texture2D FromPng(string file)
        {
            ImageResult image;
            using (FileStream stream = File.OpenRead(file)) image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
            var texture = new Texture2D(image.Width, image.Height) { name = Path.GetFileNameWithoutExtension(file) };
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    texture.pixels[y * image.Width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return texture;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
}
