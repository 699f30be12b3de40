// Stand-in for the Unity engine's downloads and assets: WWW, textures, text assets and bundles.
// A bundle here is a zip archive: *.bytes entries load as TextAssets, *.prefab entries as a GameObject
// carrying the component class named in the entry's text.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient();
        private static List<WWW> loading = new List<WWW>();
        private readonly Task<byte[]> task;
        private AssetBundle bundle;
        private bool bundleRead;

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public int bytesDownloaded { get; private set; }
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// Only the image's width and height are read here; no pixels are decoded, unlike Unity.
        /// </summary>
        public Texture2D texture => bytes == null ? null : new Texture2D(bytes);

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(fetch);
            loading.Add(this);
        }

        private async Task<byte[]> fetch()
        {
            Stream input;
            if (url.StartsWith("file://"))
            {
                input = File.OpenRead(url.Substring("file://".Length));
            }
            else
            {
                HttpResponseMessage response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                if (!response.IsSuccessStatusCode) throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
                input = await response.Content.ReadAsStreamAsync();
            }
            using (input)
            {
                MemoryStream data = new MemoryStream();
                byte[] buffer = new byte[8192];
                int n;
                while ((n = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    data.Write(buffer, 0, n);
                    bytesDownloaded += n;
                }
                return data.ToArray();
            }
        }

        /** Loads end between frames, as the engine's do, so a script never sees one half done. */
        internal static void finishLoads()
        {
            foreach (WWW www in loading.Where(w => w.task.IsCompleted).ToList())
            {
                if (www.task.IsCompletedSuccessfully) www.bytes = www.task.Result;
                else www.error = www.task.Exception.InnerException.Message;
                www.isDone = true;
                loading.Remove(www);
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!bundleRead && bytes != null) bundle = AssetBundle.read(bytes);
                bundleRead = true;
                return bundle;
            }
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose aborts the download and frees its data.
        /// </summary>
        public void Dispose() { }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        internal Texture2D(byte[] data)
        {
            ImageInfo? info = ImageInfo.FromStream(new MemoryStream(data));
            width = info?.Width ?? 0;
            height = info?.Height ?? 0;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        /// <summary>
        /// Only relabels the format here; Unity's Compress rewrites the pixels, as DXT1 when there
        /// is no alpha channel.
        /// </summary>
        public void Compress(bool highQuality) => format = TextureFormat.DXT5;
    }

    public enum TextureFormat { RGBA32, DXT5 }

    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    public class AssetBundle : Object
    {
        private ZipArchive zip;

        internal static AssetBundle read(byte[] data)
        {
            try
            {
                return new AssetBundle { zip = new ZipArchive(new MemoryStream(data)) };
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public Object[] LoadAllAssets()
        {
            List<Object> assets = new List<Object>();
            foreach (ZipArchiveEntry entry in zip.Entries)
            {
                MemoryStream data = new MemoryStream();
                using (Stream s = entry.Open()) s.CopyTo(data);
                string assetName = Path.GetFileNameWithoutExtension(entry.Name);
                if (entry.Name.EndsWith(".bytes"))
                {
                    assets.Add(new TextAsset { name = assetName, bytes = data.ToArray() });
                }
                else if (entry.Name.EndsWith(".prefab"))
                {
                    string className = Encoding.UTF8.GetString(data.ToArray()).Trim();
                    GameObject prefab = new GameObject(assetName);
                    prefab.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null));
                    assets.Add(prefab);
                }
            }
            return assets.ToArray();
        }

        /// <summary>
        /// The argument is ignored; Unity's Unload(true) also destroys assets already loaded from
        /// the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => zip.Dispose();
    }
}
