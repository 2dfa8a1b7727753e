// The example host: does Unity's part and no more. It starts a scene, runs frames on the engine
// stand-in, takes typed input and prints what the screen shows as text.
//   dotnet run --project host [-- SCENE]      SCENE is one of R.Scene (default Main)
// Input, one command a line: click PATH | key NAME | drag DX DY [FRAMES] | wait SECONDS | show [PATH] | quit
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Zenmera.PopStars;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Main";
        if (!StartScene(scene))
        {
            Console.Error.WriteLine("unknown scene: " + scene);
            return 2;
        }
        Engine.Run(0.5f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "click":
                    GameObject target = Find(argument);
                    if (target == null)
                    {
                        Console.WriteLine("no active object at " + argument);
                        break;
                    }
                    UICamera.Click(target);
                    Engine.Run(0.5f);
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), argument, true);
                    Engine.PressKey(key);
                    UICamera.Key(key);
                    Engine.Run(0.5f);
                    break;
                case "drag":
                    // From the screen's centre, DX DY pixels (y up) over FRAMES frames (default 10).
                    string[] by = argument.Split(' ');
                    Engine.Drag(new Vector3(Screen.width / 2, Screen.height / 2, 0), new Vector3(int.Parse(by[0]), int.Parse(by[1]), 0), by.Length > 2 ? int.Parse(by[2]) : 10);
                    Engine.Run(0.5f);
                    break;
                case "wait":
                    // Frame by frame at Unity's pace, so that server replies arrive meanwhile.
                    float end = Time.unscaledTime + float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture);
                    while (Time.unscaledTime + 1e-4f < end)
                    {
                        Engine.Step();
                        System.Threading.Thread.Sleep((int)(Time.unscaledDeltaTime * 1000));
                    }
                    break;
                case "show":
                    Console.Write(Show(argument));
                    break;
                case "quit":
                    Engine.Quit();
                    return 0;
                default:
                    Console.WriteLine("unknown command: " + command);
                    break;
            }
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>What Unity's scene file held: the scene's object with its MonoBehaviour, and the few objects its fields name.</summary>
    public static bool StartScene(string scene)
    {
        switch (scene)
        {
            case "Main":
                GameObject controller = new GameObject("_Controller");
                controller.AddComponent<MainSceneController>();
                controller.AddComponent<ResourcePreloader>();
                return true;
            case "HttpTest":
                new GameObject("HttpTest").AddComponent<HttpTest>();
                return true;
            case "KeyboardTest":
                GameObject keyboard = new GameObject("KeyboardTest");
                keyboard.AddComponent<KeyboardTestController>();
                UICamera.selectedObject = keyboard;
                return true;
            case "SplineTest":
                GameObject mover = new GameObject("Mover");
                GameObject end = new GameObject("End");
                end.transform.position = new Vector3(400, 0, 0);
                SplineTest spline = new GameObject("SplineTest").AddComponent<SplineTest>();
                spline.moveObject = mover;
                spline.endObject = end;
                spline.controls = new List<GameObject>();
                for (int i = 1; i <= 3; i++)
                {
                    GameObject control = new GameObject("Control" + i);
                    control.transform.position = new Vector3(i * 100, (i % 2) * 100, 0);
                    spline.controls.Add(control);
                }
                return true;
            case "StarEaseTest":
                GameObject root = new GameObject("UI Root");
                // NGUI's UI Root is saved scaled so that the 960 unit design height spans 2 world units.
                root.transform.localScale = Vector3.one * (2f / 960f);
                new GameObject("Center").transform.parent = root.transform;
                GameObject starPos = new GameObject("StarPos");
                starPos.transform.parent = root.transform;
                starPos.transform.localPosition = new Vector3(-225, 225, 0);
                new GameObject("StarEaseTest").AddComponent<StarEaseTestController>().starPos = starPos.transform;
                return true;
        }
        return false;
    }

    /// <summary>
    /// GameObject.Find, and a last part "#N" picks the N-th active child (from 1), for objects
    /// named alike, such as the pooled star views.
    /// </summary>
    public static GameObject Find(string path)
    {
        int mark = path.LastIndexOf("/#", StringComparison.Ordinal);
        if (mark < 0)
        {
            return GameObject.Find(path);
        }
        GameObject parent = GameObject.Find(path.Substring(0, mark));
        int n = int.Parse(path.Substring(mark + 2));
        for (int i = 0; parent != null && i < parent.transform.childCount; i++)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;
            if (child.activeSelf && --n == 0)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>The active objects under path (all roots when empty), one a line, with label texts and sprite names, and a clipping panel's view offset.</summary>
    public static string Show(string path)
    {
        StringBuilder text = new StringBuilder();
        if (string.IsNullOrEmpty(path))
        {
            foreach (GameObject root in Engine.RootObjects)
            {
                Show(root.transform, 0, text);
            }
        }
        else
        {
            GameObject go = GameObject.Find(path);
            if (go != null)
            {
                Show(go.transform, 0, text);
            }
        }
        return text.ToString();
    }

    private static void Show(Transform node, int depth, StringBuilder text)
    {
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        text.Append(' ', depth * 2).Append(node.name);
        UILabel label = node.GetComponent<UILabel>();
        if (label != null)
        {
            text.Append(" \"").Append(label.text).Append('"');
        }
        UISprite sprite = node.GetComponent<UISprite>();
        if (sprite != null)
        {
            text.Append(" [").Append(sprite.spriteName).Append(']');
        }
        UIPanel panel = node.GetComponent<UIPanel>();
        if (panel != null && panel.baseClipRegion.w > 0f)
        {
            // A clipping panel, such as a scrolled map: how far its view is moved.
            text.Append(" view ").Append(panel.clipOffset);
        }
        text.AppendLine();
        for (int i = 0; i < node.childCount; i++)
        {
            Show(node.GetChild(i), depth + 1, text);
        }
    }
}
