using System;
using LitJson;
using UnityEngine;

namespace Zenmera.PopStars.Network
{
    /// <summary>
    /// The game server commands the game sends: create the server account, and sync the account
    /// state after a result or reward.
    /// </summary>
    public class HttpHelper
    {
        /// <summary>
        /// The reply carries the new account's "user_id", which is stored before the callback runs.
        /// </summary>
        public static void CreateUser(Action<JsonData> callback)
        {
            HttpMsg msg = new HttpMsg("create_user", HttpMsg.BuildParams("device_id", SystemInfo.deviceUniqueIdentifier), (JsonData data) =>
            {
                AccountManager.Instance.AccountId = (int)data["user_id"];
                callback(data);
            });
            HttpManager.Instance.SendMessage(msg);
        }

        public static void UpdateInfo(Action<JsonData> successCallback, Action failCallback)
        {
            AccountManager account = AccountManager.Instance;
            HttpMsg msg = new HttpMsg("update_info", HttpMsg.BuildParams(
                "user_id", account.AccountId,
                "diamond", account.Diamond,
                "story_level", account.CurrentStoryLevelId,
                "classic_level", account.GetCurrentLevel(PlayMode.Classic)), successCallback);
            msg.failCallback = failCallback;
            HttpManager.Instance.SendMessage(msg);
        }
    }
}
