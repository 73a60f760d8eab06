// Engine stand-in (Unity is not rebuilt): WWW and WWWForm. A get or a form post over HTTP with HttpClient; a
// file:// address reads the file. The request is made at once, so it is done when the constructor returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string error { get; private set; }
        public string text { get; private set; } = string.Empty;
        public bool isDone => true;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://"))
                    text = File.ReadAllText(new Uri(url).LocalPath);
                else
                {
                    HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                    using HttpResponseMessage response = client.Send(request);
                    text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
        }
    }
}
