// Stand-in for the Unity engine: audio, sprites and the Resources folder, which is read from the
// build output. AudioSource.Play prints a line in place of a sound device.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying => playing;

        public void Play()
        {
            playing = true;
            Console.WriteLine($"[sound] {clip.name} volume {volume:0.##} pitch {pitch:0.##}");
        }

        public void Stop() => playing = false;
    }

    public static class Resources
    {
        static string Folder(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

        public static Object[] LoadAll(string path, Type systemTypeInstance) =>
            Directory.Exists(Folder(path))
                ? Directory.GetFiles(Folder(path)).OrderBy(f => f).Select(Load).Where(systemTypeInstance.IsInstanceOfType).ToArray()
                : new Object[0];

        /// <summary>
        /// path has no extension; null when nothing of type T is there.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.GetDirectoryName(Folder(path));
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Select(Load).OfType<T>().FirstOrDefault()
                : null;
        }

        static Object Load(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".wav":
                    // Canonical PCM header: bytes per second at 28, the data's size at 40.
                    byte[] wav = File.ReadAllBytes(file);
                    return new AudioClip { name = name, length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
                case ".png":
                    return new Sprite { name = name };
                default:
                    return null;
            }
        }
    }
}
