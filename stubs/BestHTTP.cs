// Stand-in for the BestHTTP client: an HTTPRequest posts its fields as a form through HttpClient, and
// its callback runs on the game loop's next frame after the reply, never inside Send(). A failed
// request calls back with a null response.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Post }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Uri uri;
        readonly OnRequestFinishedDelegate callback;
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.callback = callback;
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void Send()
        {
            Task<HTTPResponse> reply = Post();
            Engine.AfterTask(reply, () => callback(this, reply.Result));
        }

        async Task<HTTPResponse> Post()
        {
            try
            {
                using (HttpResponseMessage message = await client.PostAsync(uri, new FormUrlEncodedContent(fields)).ConfigureAwait(false))
                    return new HTTPResponse { DataAsText = await message.Content.ReadAsStringAsync().ConfigureAwait(false) };
            }
            catch (Exception exception) when (exception is HttpRequestException || exception is TaskCanceledException)
            {
                Console.Error.WriteLine("request to " + uri + " failed: " + exception.Message);
                return null;
            }
        }
    }

    public class HTTPResponse
    {
        public string DataAsText { get; internal set; }
    }
}
