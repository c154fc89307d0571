// Stand-in for the Unity engine: WWW (files read at once, http(s) through one HttpClient).
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine;

public class WWW
{
    static readonly HttpClient client = new();
    readonly Task<byte[]> task;
    readonly byte[] data = new byte[0];

    public WWW(string url)
    {
        if (url.StartsWith("http://") || url.StartsWith("https://"))
        {
            task = client.GetByteArrayAsync(url);
            return;
        }
        string path = url.StartsWith("file://") ? url.Substring(7) : url;
        if (File.Exists(path))
            data = File.ReadAllBytes(path);
    }

    public bool isDone => task == null || task.IsCompleted;

    /// <summary>
    /// Failed requests and missing files give empty bytes, and this class has no error property
    /// like the one Unity's WWW has.
    /// </summary>
    public byte[] bytes => task != null && task.IsCompletedSuccessfully ? task.Result : data;

    public string text => Encoding.UTF8.GetString(bytes);

    public Texture2D texture
    {
        get
        {
            var t = new Texture2D(2, 2);
            t.LoadImage(bytes);
            return t;
        }
    }
}
