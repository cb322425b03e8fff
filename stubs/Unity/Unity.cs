// Stand-in for the Unity engine, which can't run here: only the members that src/ calls.
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        // Runs the routine through to its end, waiting for each request it yields.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) (routine.Current as Task)?.Wait();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => System.Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
    }

    public class HeaderAttribute : System.Attribute
    {
        /// <summary>
        /// The header text is dropped here; Unity draws it above the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : System.IDisposable
    {
        public enum Result { Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage message;

        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) => message = new HttpRequestMessage(HttpMethod.Get, url);

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);

        public void SetRequestHeader(string name, string value) => message.Headers.TryAddWithoutValidation(name, value);

        // Frees what the request holds, as the engine frees its native handler.
        public void Dispose() => message.Dispose();

        /// <summary>
        /// Returns a Task that this stub's StartCoroutine waits on, blocking the caller; Unity
        /// returns an asynchronous operation that the coroutine yields while the engine keeps
        /// running frames.
        /// </summary>
        public async Task SendWebRequest()
        {
            try
            {
                using HttpResponseMessage response = await client.SendAsync(message);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (!response.IsSuccessStatusCode) error = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Button
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI
    {
        public string text;
    }
}
