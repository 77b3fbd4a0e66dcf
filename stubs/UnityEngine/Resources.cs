// Stand-in for the Unity engine (not the engine itself): assets loaded from the folder Resources
// under Application.dataPath. .png is a Sprite, .xml/.txt a TextAsset, .wav an AudioClip and .json
// a ScriptableObject of the asked type with its serialized fields set by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        private static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, Relative(path));
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return EngineHost.Objects.OfType<T>().Where(o => !o._destroyed).ToArray();
        }

        private static string Relative(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        private static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, Relative(path));
            string folder = Path.GetDirectoryName(file);
            if (!Directory.Exists(folder)) return null;
            return Directory.GetFiles(folder, Path.GetFileName(file) + ".*").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, type)).FirstOrDefault(asset => asset != null);
        }

        /// <summary>
        /// Loads a file once as the asset its extension gives; null when that is not the asked type.
        /// </summary>
        private static Object LoadFile(string file, Type type)
        {
            if (Loaded.TryGetValue(file, out Object asset))
            {
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                // Only the name is taken from a .png; the image itself is never read, so the
                // Sprite holds no texture data, unlike Unity, which loads the imported image.
                case ".png":
                    asset = new Sprite();
                    break;
                case ".xml":
                case ".txt":
                    asset = new TextAsset { text = File.ReadAllText(file) };
                    break;
                case ".wav":
                    asset = new AudioClip { length = WaveLength(File.ReadAllBytes(file)) };
                    break;
                case ".json":
                    if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
                    asset = EngineHost.CreateAsset(type, created => SetFields(created, file));
                    break;
                default:
                    return null;
            }
            asset.name = name;
            Loaded[file] = asset;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static void SetFields(ScriptableObject asset, string file)
        {
            var fields = EngineHost.SerializedFields(asset.GetType()).ToList();
            using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (JsonProperty property in json.RootElement.EnumerateObject())
                {
                    var field = fields.FirstOrDefault(f => f.Name == property.Name);
                    if (field == null) continue;
                    Type type = field.FieldType;
                    JsonElement value = property.Value;
                    object read;
                    if (type.IsEnum) read = Enum.Parse(type, value.GetString());
                    else if (typeof(Object).IsAssignableFrom(type)) read = Load(value.GetString(), type);
                    else if (type == typeof(string)) read = value.GetString();
                    else if (type == typeof(bool)) read = value.GetBoolean();
                    else read = Convert.ChangeType(value.GetDouble(), type);
                    field.SetValue(asset, read);
                }
            }
        }

        /// <summary>
        /// Seconds of sound in a RIFF/WAVE file: the data chunk's size over the byte rate.
        /// </summary>
        private static float WaveLength(byte[] data)
        {
            int byteRate = 0;
            for (int at = 12; at + 8 <= data.Length; )
            {
                string chunk = System.Text.Encoding.ASCII.GetString(data, at, 4);
                int size = BitConverter.ToInt32(data, at + 4);
                if (chunk == "fmt ") byteRate = BitConverter.ToInt32(data, at + 16);
                if (chunk == "data") return byteRate > 0 ? size / (float)byteRate : 0f;
                at += 8 + size + (size & 1);
            }
            return 0f;
        }
    }
}
