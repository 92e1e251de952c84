// Stands in for the engine's UnityEngine.Resources: text assets read from EngineHost.ResourcesRoot, art answered by a blank placeholder, anything else (prefabs, scenes) missing (null).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TEXT_EXTENSIONS = { ".txt", ".bytes", ".json", ".csv", ".tsv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly Type[] ART_TYPES = { typeof(Sprite), typeof(Texture), typeof(AudioClip), typeof(Font), typeof(Material), typeof(Shader), typeof(AnimationClip), typeof(Mesh) };
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object cached;
            // In Unity, loading a path where no asset exists gives null, but this stub returns a
            // placeholder for any art type at any path.
            if (s_loaded.TryGetValue(key, out cached) && !Object.is_null(cached)) return cached;
            Object asset = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = find_text_file(path);
                if (file != null) asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            else if (is_art(systemTypeInstance))
            {
                asset = create_placeholder(systemTypeInstance, path);
            }
            if (asset != null) s_loaded[key] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // This stub loads synchronously and completes the request before returning it, while
            // Unity finishes loading over later frames.
            ResourceRequest request = new ResourceRequest(Load(path, type));
            request.complete();
            return request;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object obj in LoadAll(path, typeof(T))) result.Add((T)obj);
            return result.ToArray();
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        /// <summary>Every text asset in the folder (and below); art and prefabs are not files here, so none of them is listed.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            // For types other than text, this stub always returns an empty array, while Unity
            // lists matching sprites, textures, prefabs and other assets found in the folder.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return result.ToArray();
            string dir = Path.Combine(EngineHost.ResourcesRoot, path);
            if (Directory.Exists(dir))
            {
                List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (Array.IndexOf(TEXT_EXTENSIONS, Path.GetExtension(file).ToLowerInvariant()) < 0) continue;
                    string rel = Path.GetRelativePath(EngineHost.ResourcesRoot, file);
                    rel = Path.ChangeExtension(rel, null).Replace('\\', '/');
                    result.Add(Load(rel, typeof(TextAsset)));
                }
            }
            else
            {
                Object single = Load(path, typeof(TextAsset));
                if (single != null) result.Add(single);
            }
            return result.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_loaded))
            {
                // This stub only drops the cache entry, so a later Load builds a new object; Unity
                // frees the asset's memory.
                if ((object)pair.Value == assetToUnload) s_loaded.Remove(pair.Key);
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed here; Unity unloads assets that nothing references before the
            // operation finishes.
            AsyncOperation op = new AsyncOperation();
            op.complete();
            return op;
        }

        internal static void reset() { s_loaded.Clear(); }

        private static string find_text_file(string _path)
        {
            string full = Path.Combine(EngineHost.ResourcesRoot, _path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            foreach (string ext in TEXT_EXTENSIONS)
            {
                string candidate = Path.Combine(dir, name + ext);
                if (File.Exists(candidate)) return candidate;
            }
            return null;
        }

        private static bool is_art(Type _type)
        {
            foreach (Type art in ART_TYPES)
            {
                if (art.IsAssignableFrom(_type)) return true;
            }
            return false;
        }

        private static Object create_placeholder(Type _type, string _path)
        {
            if (_type.IsAbstract) return null;
            string name = Path.GetFileName(_path);
            if (_type == typeof(Sprite))
            {
                Sprite sprite = Sprite.Create(new Texture2D(0, 0) { name = name }, Rect.zero, new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            Object placeholder = (Object)Activator.CreateInstance(_type, true);
            placeholder.name = name;
            return placeholder;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly Object m_asset;

        internal ResourceRequest(Object _asset) { m_asset = _asset; }

        public Object asset { get { return m_asset; } }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text) { m_bytes = System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty); }

        internal TextAsset(byte[] _bytes) { m_bytes = _bytes; }

        public byte[] bytes { get { return m_bytes; } }

        /// <summary>The file's text as UTF-8 (a byte-order mark is dropped).</summary>
        public string text
        {
            get
            {
                int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
            }
        }

        public override string ToString() { return text; }
    }
}
