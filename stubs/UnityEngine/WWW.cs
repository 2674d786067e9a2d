// The engine's stand-in (not Unity): WWW and WWWForm over real HTTP; a coroutine that yields a WWW
// resumes once its answer is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task request;
        byte[] bytes = new byte[0];

        public WWW(string url) : this(url, null) { }

        /// <summary>
        /// A GET, or a form POST when given a form.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            request = Send(form);
        }

        async Task Send(WWWForm form)
        {
            try
            {
                HttpResponseMessage answer = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                bytes = await answer.Content.ReadAsByteArrayAsync();
                if (!answer.IsSuccessStatusCode)
                    error = $"{(int)answer.StatusCode} {answer.ReasonPhrase}";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        internal void Wait() { request.Wait(TimeSpan.FromSeconds(30)); }

        public string url { get; }
        public string error { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// A Texture2D when the body is a PNG or JPEG, else null.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length > 4 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                bool jpeg = bytes.Length > 3 && bytes[0] == 0xFF && bytes[1] == 0xD8 && bytes[2] == 0xFF;
                return png || jpeg ? new Texture2D { name = Path.GetFileName(new Uri(url).AbsolutePath) } : null;
            }
        }

        public void Dispose() { }
    }
}
