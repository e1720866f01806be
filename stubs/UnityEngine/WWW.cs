// Stand-in for the Unity engine's WWW and WWWForm (not the real engine): a real HTTP request made
// in the background with HttpClient (a form is posted url-encoded); a coroutine may yield it and
// resumes once it is done. error is null on success, else the failure's message.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public sealed class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool m_Done;
        string m_Error, m_Text = "";

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Run(url, form);
        }

        async void Run(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage resp = form is null
                    ? await s_Client.GetAsync(url).ConfigureAwait(false)
                    : await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)).ConfigureAwait(false);
                m_Text = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e) { m_Error = e.Message; }
            finally { m_Done = true; }
        }

        public string url { get; }
        public string error => m_Done ? m_Error : null;
        public override bool keepWaiting => !m_Done;
    }
}
