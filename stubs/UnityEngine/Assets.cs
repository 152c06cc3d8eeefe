// Part of the Unity engine stand-in: Resources and the asset types. A ScriptableObject or text
// asset is read from Resources/<path>.json beside the build; an audio clip or sprite is a blank
// placeholder named after its path (missing art); a prefab is whatever the host registered at
// that path (scenes and prefabs are not written).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text ?? string.Empty; }
        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class Sprite : Object { }

    public static class Resources
    {
        static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        static string DataFile(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.s_Prefabs.TryGetValue(path, out Object prefab))
            {
                if (systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
                if (prefab is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }
            string key = systemTypeInstance.FullName + ":" + path;
            if (s_Loaded.TryGetValue(key, out Object loaded) && loaded) return loaded;
            Object asset = null;
            string file = DataFile(path);
            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract && File.Exists(file))
                asset = ScriptableObject.CreateInstance(systemTypeInstance, File.ReadAllText(file));
            else if (systemTypeInstance == typeof(TextAsset) && File.Exists(file))
                asset = new TextAsset(File.ReadAllText(file));
            else if (systemTypeInstance == typeof(AudioClip))
                asset = new AudioClip();
            else if (systemTypeInstance == typeof(Sprite))
                asset = new Sprite();
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            s_Loaded[key] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest { m_Asset = Load<T>(path) };
            // The asset is loaded at once and the request is already done when returned, unlike
            // Unity, where isDone stays false until loading finishes.
            request.Complete();
            return request;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(s_Loaded))
                if (ReferenceEquals(pair.Value, assetToUnload)) s_Loaded.Remove(pair.Key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }
}
