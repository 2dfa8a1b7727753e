using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zenmera.PopStars;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PopStars.Tests
{
    /// <summary>
    /// Each test runs on a fresh engine and a fresh data folder. The game's plain singletons that
    /// hold saved data are dropped, as a new process would start without them.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "popstars-test-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("POPSTARS_DATA", DataFolder);
            // Each test's account has logged in today already, so no daily reward is paid or shown.
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(Path.Combine(DataFolder, "account.data"), "{\"daily_reward\":{\"continuously_day\":1,\"last_login_day\":" + (DateTime.Now - DateTime.MinValue).Days + "}}");
            UnityEngine.Engine.Reset();
            DropAccount();
        }

        public virtual void Dispose()
        {
            UnityEngine.Engine.Reset();
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }

        private static void DropAccount()
        {
            typeof(AccountManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>Starts a scene as the host does and runs its first frames.</summary>
        protected static void Start(string scene = "Main")
        {
            Assert.True(Program.StartScene(scene));
            UnityEngine.Engine.Run(0.5f);
        }

        /// <summary>Quits, then starts Main again in a new engine on the same data folder.</summary>
        protected static void Restart()
        {
            UnityEngine.Engine.Quit();
            UnityEngine.Engine.Reset();
            DropAccount();
            Start();
        }

        protected static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, "no active object at " + path);
            return go;
        }

        protected static void Click(string path)
        {
            UICamera.Click(Find(path));
            UnityEngine.Engine.Run(0.5f);
        }

        protected static void Key(KeyCode key)
        {
            UnityEngine.Engine.PressKey(key);
            UICamera.Key(key);
            UnityEngine.Engine.Run(0.5f);
        }

        protected static string Text(string path)
        {
            return Find(path).GetComponent<UILabel>().text;
        }

        protected static bool Active(string path)
        {
            return GameObject.Find(path) != null;
        }

        protected const string Menu = "UI Root(Clone)/MainView/";

        protected const string Game = "game_panel(Clone)/GameView/";

        /// <summary>The play controller of the game panel's round.</summary>
        protected static AbstractStarPlayController Controller()
        {
            return Find(Game).GetComponent<GameViewController>().controller;
        }

        /// <summary>The board of the game panel's round.</summary>
        protected static StarManagerBase Board()
        {
            return Controller().starManager;
        }

        /// <summary>A board to save as the classic one: the given columns bottom up, the rest empty.</summary>
        protected static List<List<int>> SavedBoard(params int[][] columns)
        {
            List<List<int>> matrix = new List<List<int>>();
            for (int c = 0; c < 10; c++)
            {
                matrix.Add(new List<int>());
                for (int r = 0; r < 10; r++)
                {
                    matrix[c].Add(c < columns.Length && r < columns[c].Length ? columns[c][r] : -1);
                }
            }
            return matrix;
        }

        protected static List<Star> AllStars()
        {
            List<Star> stars = new List<Star>();
            foreach (List<Star> column in Board().Matrix)
            {
                stars.AddRange(column.FindAll(s => s != null));
            }
            return stars;
        }

        protected static Star FindStar(int minGroup, int maxGroup)
        {
            Star found = AllStars().Find(s => s.Group.Count >= minGroup && s.Group.Count <= maxGroup);
            Assert.NotNull(found);
            return found;
        }

        protected static GameObject ViewOf(Star star)
        {
            foreach (RenderStar view in Find(Game + "Board/Stars").GetComponentsInChildren<RenderStar>())
            {
                if (view.star == star)
                {
                    return view.gameObject;
                }
            }
            Assert.Fail("no view of the star");
            return null;
        }

        /// <summary>
        /// The pause panel's switches: sound and music off show their crossed-out marks and reach
        /// the sound manager and the account; music on again clears its mark.
        /// </summary>
        protected static void SwitchSoundAndMusic(string pause)
        {
            Click(pause + "SoundButton");
            Click(pause + "MusicButton");
            Assert.True(Active(pause + "SoundButton/Off"));
            Assert.True(Active(pause + "MusicButton/Off"));
            Assert.False(SoundManager.SharedInstance.SoundEnable);
            Assert.False(SoundManager.SharedInstance.BkMusicEnabled);
            Assert.False(AccountManager.Instance.MusicEnable);
            Click(pause + "MusicButton");
            Assert.False(Active(pause + "MusicButton/Off"));
            Assert.True(SoundManager.SharedInstance.BkMusicEnabled);
            Assert.True(AccountManager.Instance.MusicEnable);
        }

        /// <summary>A tap on the star's view, as the host's click on its path.</summary>
        protected static void ClickStar(Star star)
        {
            UICamera.Click(ViewOf(star));
            UnityEngine.Engine.Run(0.5f);
        }
    }
}
