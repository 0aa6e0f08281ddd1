// Stand-in for the engine's downloads (UnityEngine): WWW really fetches file:// and http(s):// URLs a chunk a frame;
// WWW_BASE replaces every URL's scheme and host with a base on this machine. An AssetBundle is a zip.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        private const int Chunk = 16 * 1024;
        internal static readonly List<WWW> Running = new List<WWW>();
        private readonly string _key;
        private Stream _stream;
        private MemoryStream _data;
        private long _total;

        private WWW(string url, int version)
        {
            _key = url + "#" + version;
            byte[] cached;
            if (Caching.Cache.TryGetValue(_key, out cached))
            {
                Finish(cached);
                return;
            }
            try
            {
                var location = Locate(url);
                if (location.IsFile)
                {
                    _stream = File.OpenRead(location.LocalPath);
                    _total = _stream.Length;
                }
                else
                {
                    // The constructor blocks here until the response headers arrive, unlike Unity,
                    // whose WWW does not hold up the caller while it connects.
                    var response = new HttpClient().GetAsync(location, HttpCompletionOption.ResponseHeadersRead).Result;
                    response.EnsureSuccessStatusCode();
                    _total = response.Content.Headers.ContentLength ?? 0;
                    _stream = response.Content.ReadAsStreamAsync().Result;
                }
                _data = new MemoryStream();
                Running.Add(this);
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public string error { get; private set; }
        public AssetBundle assetBundle { get; private set; }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, version);
        }

        public void Dispose()
        {
            Running.Remove(this);
            if (_stream != null) _stream.Dispose();
        }

        internal static void StepAll()
        {
            foreach (var www in Running.ToList()) www.Step();
        }

        private static Uri Locate(string url)
        {
            var setting = Environment.GetEnvironmentVariable("WWW_BASE");
            if (string.IsNullOrEmpty(setting)) return new Uri(url);
            var path = new Uri(url).AbsolutePath;
            if (!setting.Contains("://")) return new Uri(Path.GetFullPath(setting.TrimEnd('/') + Uri.UnescapeDataString(path)));
            return new Uri(setting.TrimEnd('/') + path);
        }

        private void Step()
        {
            try
            {
                var buffer = new byte[Chunk];
                var read = _stream.Read(buffer, 0, buffer.Length);
                _data.Write(buffer, 0, read);
                if (_total > 0) progress = Math.Min(1f, (float) _data.Length / _total);
                if (read > 0) return;
                Running.Remove(this);
                _stream.Dispose();
                var data = _data.ToArray();
                Finish(data);
                Caching.Cache[_key] = data;
            }
            catch (Exception e)
            {
                Running.Remove(this);
                Fail(e);
            }
        }

        private void Finish(byte[] data)
        {
            assetBundle = new AssetBundle(new ZipArchive(new MemoryStream(data)));
            progress = 1;
            isDone = true;
        }

        private void Fail(Exception e)
        {
            var inner = e.InnerException ?? e;
            error = inner.Message;
            isDone = true;
        }
    }

    public class AssetBundle : Object
    {
        private readonly ZipArchive _archive;

        internal AssetBundle(ZipArchive archive)
        {
            _archive = archive;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            var entry = _archive.Entries.FirstOrDefault(e => Path.GetFileNameWithoutExtension(e.Name) == name);
            if (entry == null) return null;
            using (var stream = entry.Open())
            {
                var data = new MemoryStream();
                stream.CopyTo(data);
                return AssetFile.Read(entry.Name, data.ToArray()) as T;
            }
        }
    }

    public static class Caching
    {
        /// <summary>
        /// Downloads are kept only in this process's memory, keyed by URL and version, unlike
        /// Unity, whose cache is kept on disk between runs.
        /// </summary>
        internal static readonly Dictionary<string, byte[]> Cache = new Dictionary<string, byte[]>();

        public static bool CleanCache()
        {
            Cache.Clear();
            return true;
        }
    }
}
