using System;
using System.Collections;
using LitJson;

namespace Zenmera.PopStars.Network
{
    /// <summary>
    /// One request to the game server: the command (the last part of the URL), its parameters,
    /// sent as a JSON object, and the callback that receives the parsed reply.
    /// </summary>
    public class HttpMsg
    {
        public string command;
        public Hashtable param;
        public Action<JsonData> callback;
        /// <summary>
        /// Called instead of the callback when the request fails; may be left null.
        /// </summary>
        public Action failCallback;

        public HttpMsg(string command, Hashtable param, Action<JsonData> callback)
        {
            this.command = command;
            this.param = param;
            this.callback = callback;
        }

        /// <summary>
        /// Arguments alternate key, value.
        /// </summary>
        public static Hashtable BuildParams(params object[] keyValues)
        {
            Hashtable param = new Hashtable();
            for (int i = 0; i < keyValues.Length - 1; i += 2)
            {
                param.Add(keyValues[i], keyValues[i + 1]);
            }

            return param;
        }
    }
}
