// Stand-in for Unity's UnityEngine.Resources and TextAsset: loads text files and sound clips from Application.dataPath/Resources, and assets that the host registered.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }

        public override string ToString()
        {
            return content;
        }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json" };
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Host: makes asset (e.g. a prefab made with Simulation.CreatePrefab) loadable under path.</summary>
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
        }

        /// <summary>Host: forgets every registered asset.</summary>
        public static void ClearRegistered()
        {
            registered.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// The first asset at path that is a systemTypeInstance: the one registered there, else a
        /// TextAsset from path.txt or path.json, else an AudioClip for path.wav; null when none is.
        /// Files are read on every call, so changes made while running are seen.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && asset != null && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }

            string file = Path.Combine(Application.dataPath, "Resources", path);
            string name = Path.GetFileName(path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in TextExtensions)
                {
                    if (File.Exists(file + extension))
                    {
                        TextAsset text = new TextAsset(File.ReadAllText(file + extension));
                        text.name = name;
                        return text;
                    }
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
            {
                AudioClip clip = new AudioClip();
                clip.name = name;
                return clip;
            }
            return null;
        }
    }
}
