// Stand-in for Unity's PlayerPrefs, WWW and WWWForm. PlayerPrefs live in one file under the
// user's config folder; WWW sends its request through HttpClient, which follows http_proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "playerprefs.json");

        private static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>A GET, or a POST of the form's fields; it completes in the constructor.</summary>
    public class WWW : IDisposable
    {
        public string text = "";
        public string error;
        private HttpResponseMessage response;

        public WWW(string url) : this(new HttpRequestMessage(HttpMethod.Get, url))
        {
        }

        public WWW(string url, WWWForm form) : this(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) })
        {
        }

        private WWW(HttpRequestMessage request)
        {
            try
            {
                response = new HttpClient().Send(request);
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose()
        {
            response?.Dispose();
        }
    }
}
