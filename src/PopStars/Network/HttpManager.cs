using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

namespace Zenmera.PopStars.Network
{
    /// <summary>
    /// Posts each message's parameters as JSON to the server URL + command. Each parsed reply is
    /// handed to its message's callback from Update, on the main thread.
    /// </summary>
    public class HttpManager : MonoBehaviour
    {
        private const string ServerSetting = "POPSTARS_SERVER";
        private const string DefaultServer = "http://127.0.0.1:8085/api/";

        private static HttpManager instance;
        private static readonly HttpClient client = new HttpClient();

        public string baseUrl;

        private List<HttpMsg> sentMessages = new List<HttpMsg>();
        private List<Task<string>> replies = new List<Task<string>>();

        public static HttpManager Instance
        {
            get
            {
                if (instance != null) return instance;
                // Created on first access and kept across scene loads, so replies still arrive
                // after a scene change.
                GameObject instanceObj = new GameObject("_HttpManager");
                instance = instanceObj.AddComponent<HttpManager>();
                DontDestroyOnLoad(instanceObj);
                return instance;
            }
        }

        /// <summary>
        /// The POPSTARS_SERVER setting, or the local server when it is not set.
        /// </summary>
        private static string ServerUrl()
        {
            return Environment.GetEnvironmentVariable(ServerSetting) ?? DefaultServer;
        }

        public void SendMessage(HttpMsg msg)
        {
            // Every request goes to the configured server, also when code has set baseUrl to a
            // fixed address.
            sentMessages.Add(msg);
            replies.Add(Post(ServerUrl() + msg.command, JsonMapper.ToJson(msg.param)));
        }

        private static async Task<string> Post(string url, string json)
        {
            HttpResponseMessage response = await client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        void Update()
        {
            int i = 0;
            while (i < replies.Count)
            {
                if (!replies[i].IsCompleted)
                {
                    i++;
                    continue;
                }

                HttpMsg msg = sentMessages[i];
                Task<string> reply = replies[i];
                sentMessages.RemoveAt(i);
                replies.RemoveAt(i);
                if (reply.IsFaulted)
                {
                    // Without the server the game goes on; only this message's callback is lost.
                    Logger.LogWarning("[HttpManager] " + msg.command + " failed: " + reply.Exception.GetBaseException().Message);
                    if (msg.failCallback != null)
                        msg.failCallback();
                }
                else if (msg.callback != null)
                {
                    msg.callback(JsonMapper.ToObject(reply.Result));
                }
            }
        }
    }
}
