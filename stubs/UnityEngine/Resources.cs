// Stand-in for the Unity engine (UnityEngine): Resources, reading the game's data files (JSON) from Resources/ beside the program.
using System;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var text = File.ReadAllText(file);
            if (type == typeof(TextAsset)) return new TextAsset { name = Path.GetFileName(path), text = text };
            var asset = (Object)JsonConvert.DeserializeObject(text, type);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load(path, typeof(T)) }; }
    }

    public class ResourceRequest
    {
        public Object asset { get; internal set; }
        /// <summary>
        /// LoadAsync loads at once, so the request is always done. Unity's request completes over
        /// later frames.
        /// </summary>
        public bool isDone { get { return true; } }
    }
}
