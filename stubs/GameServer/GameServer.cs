// Stands in for the game's HTTP server: answers the create_user and update_info commands the
// game posts (see src/PopStars/Network/HttpHelper.cs), keeping every account in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace PopStars.GameServer
{
    public class GameServer
    {
        private class UserInfo
        {
            public string deviceId;
            public int diamond;
            public int storyLevel;
            public int classicLevel;
        }

        private HttpListener listener = new HttpListener();
        private Thread thread;
        // Only touched on the listener thread, which handles one request at a time.
        private Dictionary<int, UserInfo> users = new Dictionary<int, UserInfo>();
        private int lastUserId = 0;

        public GameServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
            thread.Join();
        }

        private void Run()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop() closes the listener, which ends the wait.
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string command = context.Request.Url.AbsolutePath.Substring(context.Request.Url.AbsolutePath.LastIndexOf('/') + 1);
            int status = 200;
            string reply;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                if (command == "create_user")
                {
                    reply = CreateUser(JsonDocument.Parse(body).RootElement);
                }
                else if (command == "update_info")
                {
                    reply = UpdateInfo(JsonDocument.Parse(body).RootElement, ref status);
                }
                else
                {
                    status = 404;
                    reply = "{\"result\": 1, \"error\": \"unknown command\"}";
                }
            }
            catch (Exception e)
            {
                // Body not JSON, or a parameter missing or not a number.
                status = 400;
                reply = "{\"result\": 1, \"error\": " + JsonSerializer.Serialize(e.Message) + "}";
            }

            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        // Every call makes a new account: the game only asks when it holds no account id yet.
        private string CreateUser(JsonElement param)
        {
            UserInfo user = new UserInfo();
            user.deviceId = param.GetProperty("device_id").GetString();
            lastUserId++;
            users[lastUserId] = user;
            return "{\"user_id\": " + lastUserId + "}";
        }

        private string UpdateInfo(JsonElement param, ref int status)
        {
            UserInfo user;
            if (!users.TryGetValue(param.GetProperty("user_id").GetInt32(), out user))
            {
                // Not a success status, so the game's failCallback runs.
                status = 404;
                return "{\"result\": 1, \"error\": \"unknown user\"}";
            }
            user.diamond = param.GetProperty("diamond").GetInt32();
            user.storyLevel = param.GetProperty("story_level").GetInt32();
            user.classicLevel = param.GetProperty("classic_level").GetInt32();
            return "{\"result\": 0}";
        }
    }

    public class Program
    {
        public static void Main(string[] args)
        {
            string prefix = Environment.GetEnvironmentVariable("POPSTARS_SERVER") ?? "http://127.0.0.1:8085/api/";
            GameServer server = new GameServer(prefix);
            server.Start();
            Console.WriteLine("listening on " + prefix);
            // Ctrl+C ends the process after this handler; closing stdin ends ReadToEnd.
            Console.CancelKeyPress += delegate { server.Stop(); };
            Console.In.ReadToEnd();
            server.Stop();
        }
    }
}
