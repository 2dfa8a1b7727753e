/*
 * Points the shared HttpManager at a base URL when the component starts, then sends one
 * create_user request carrying a device_id parameter. The reply callback only writes a log line.
 */
using System;
using UnityEngine;
using Zenmera.PopStars.Network;
using System.Security.Cryptography;
using LitJson;

public class HttpTest : MonoBehaviour
{
    private static Action<JsonData> recvMsgCallback;


    public HttpTest()
    {
    }

	// Use this for initialization
	void Start () 
	{

        //测试
        HttpManager.Instance.baseUrl = "http://203.0.113.10:80/api/";

        // BuildParams takes the parameter name and its value as a pair. The lambda receives the
        // reply as JsonData.
        HttpMsg msg = new HttpMsg("create_user", HttpMsg.BuildParams("device_id", "acesadf"), (JsonData jd) =>
        {
            Logger.Log("dddddddddddddd");

        });

        HttpManager.Instance.SendMessage(msg);

       
	}
	
	// Update is called once per frame
	void Update () 
	{
	}


}
