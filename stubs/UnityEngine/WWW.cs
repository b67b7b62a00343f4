// A stand-in for the Unity engine: WWW reads file: and jar:file://FOLDER!/path URLs from the disk,
// at once. Other addresses are refused (this device has no network).
using System.IO;

namespace UnityEngine
{
    public class WWW : System.IDisposable
    {
        public readonly string url;
        public readonly byte[] bytes;
        internal readonly string error;

        public WWW(string url)
        {
            this.url = url;
            string path = null;
            if (url.StartsWith("jar:file://") && url.Contains("!"))
            {
                int bang = url.IndexOf('!');
                path = url.Substring("jar:file://".Length, bang - "jar:file://".Length) + url.Substring(bang + 1);
            }
            else if (url.StartsWith("file://"))
            {
                path = url.Substring("file://".Length);
            }
            else if (url.StartsWith("file:"))
            {
                path = url.Substring("file:".Length);
            }
            if (path != null && File.Exists(path))
            {
                bytes = File.ReadAllBytes(path);
            }
            else
            {
                error = "Could not read " + url;
            }
        }

        public bool isDone
        {
            get { return true; }
        }

        public void Dispose()
        {
        }
    }
}
