// Stand-in for the Unity engine: assets read from the built Resources folder, asset bundles and downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Material : Object {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }

    public static class Resources {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type) {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                .Select(Asset).FirstOrDefault(type.IsInstanceOfType);
        }

        public static Object[] LoadAll(string path, Type type) {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(Asset).Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// This does nothing, unlike Unity, which unloads assets no longer referenced and returns
        /// an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static Object Asset(string file) {
            if (loaded.TryGetValue(file, out Object asset)) return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file)) {
                case ".xml": case ".csv": case ".txt": asset = new TextAsset { text = File.ReadAllText(file) }; break;
                case ".wav": case ".mp3": case ".ogg": asset = new AudioClip(); break;
                case ".mat": asset = new Material(); break;
                case ".prefab": asset = Prefab(file); break;
                default: return null;
            }
            asset.name = name;
            return loaded[file] = asset;
        }

        // A prefab's plain form: a line for each object, "name: Component, Component", two spaces deeper for each child.
        static GameObject Prefab(string file) {
            Engine.loadingAsset = true;
            List<GameObject> levels = new List<GameObject>();
            foreach (string line in File.ReadAllLines(file).Where(l => l.Trim() != "")) {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] parts = line.Trim().Split(':');
                Type[] types = parts[1].Split(',').Select(s => s.Trim()).Where(s => s != "")
                    .Select(s => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == s && typeof(Component).IsAssignableFrom(t))).ToArray();
                GameObject go = new GameObject(parts[0].Trim(), types);
                if (depth > 0) go.transform.SetParent(levels[depth - 1].transform);
                levels.RemoveRange(depth, levels.Count - depth);
                levels.Add(go);
            }
            Engine.loadingAsset = false;
            return levels[0];
        }
    }

    // The stand-in's bundle is a text file naming the scene paths that it holds, one a line.
    public class AssetBundle : Object {
        string[] scenes;
        public static AssetBundle LoadFromFile(string path) {
            if (!File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileName(path), scenes = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l != "").ToArray() };
        }
        public bool isStreamedSceneAssetBundle => scenes.Length > 0;
        public string[] GetAllScenePaths() => scenes;
    }

    public class WWW : IDisposable {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> task;

        public WWW(string url) {
            if (url.StartsWith("http://") || url.StartsWith("https://")) task = http.GetByteArrayAsync(url);
            else {
                try { task = Task.FromResult(File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url)); }
                catch (Exception e) { task = Task.FromException<byte[]>(e); }
            }
        }

        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Jumps from 0 straight to 1 when the task ends, unlike Unity's WWW, which reports a
        /// fraction as data arrives.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
        public string error => task.IsFaulted ? task.Exception.InnerException.Message : null;
        public void Dispose() { }
    }
}
