// Stand-in for the Unity engine's WWW download and AssetBundle. http(s) goes through .NET's
// HttpClient (with the machine's proxy settings). A stand-in bundle file is a text file listing
// its asset names, one a line.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string url;
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            this.url = url;
            download = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetByteArrayAsync(url);
        }

        /// <summary>
        /// The version is ignored and nothing is cached in this stub; Unity keeps the bundle in its
        /// cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public override bool keepWaiting { get { return !isDone; } }
        public bool isDone { get { return download.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1 here; Unity reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return download.IsFaulted ? download.Exception.GetBaseException().Message : null; } }
        public int bytesDownloaded { get { return download.IsCompletedSuccessfully ? download.Result.Length : 0; } }

        public AssetBundle assetBundle
        {
            get
            {
                string[] names = System.Text.Encoding.UTF8.GetString(download.Result).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                return new AssetBundle { name = Path.GetFileName(url), assets = names };
            }
        }

        public void Dispose() { }
    }

    public sealed class AssetBundle : Object
    {
        internal string[] assets;

        public Object LoadAsset(string name)
        {
            return Array.IndexOf(assets, name) < 0 ? null : new GameObject(name, false);
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
