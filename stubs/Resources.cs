// Plain stand-ins for Unity's Resources and TextAsset: files under Resources/ beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// A TextAsset holding the bytes of Resources/&lt;path&gt;.&lt;any extension&gt;, or null.
        /// </summary>
        public static Object Load(string path)
        {
            string directory = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(directory, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == name)
                {
                    return new TextAsset(File.ReadAllBytes(file));
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }
    }
}
