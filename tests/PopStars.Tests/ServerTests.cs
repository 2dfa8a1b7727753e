/*
 * Runs the online features against a GameServer started in-process on a free loopback port, whose
 * URL the game reads from POPSTARS_SERVER; setting POPSTARS_OFFLINE to 1 makes the game act as
 * offline. Daily rewards are tested without a server, by quitting, moving last_login_day back in
 * the saved account.data and starting again. Dispose stops any server and restores both variables,
 * so one test's settings do not reach the next. WaitFor steps frames against real time, because a
 * server reply arrives in real time while simulated frames run as fast as they can.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Xunit;
using Zenmera.PopStars;
using StandInServer = PopStars.GameServer.GameServer;

namespace PopStars.Tests
{
    public class ServerTests : GameTest
    {
        private const string DailyPanel = "daily_reward_panel(Clone)";

        /// <summary>
        /// Read when the test object is built, so that Dispose can restore whatever value was there
        /// before.
        /// </summary>
        private readonly string savedServer = Environment.GetEnvironmentVariable("POPSTARS_SERVER");
        private StandInServer server;

        public override void Dispose()
        {
            if (server != null)
            {
                server.Stop();
            }
            Environment.SetEnvironmentVariable("POPSTARS_SERVER", savedServer);
            Environment.SetEnvironmentVariable("POPSTARS_OFFLINE", null);
            base.Dispose();
        }

        [Fact]
        public void FacebookButtonCreatesTheServerUserThenLogsInAndHides()
        {
            StartServer();
            Start();
            // The account id is -1 before any login; the first user the server creates gets 1.
            Assert.Equal(-1, AccountManager.Instance.AccountId);
            Click(Menu + "FacebookButton");
            WaitFor(() => !Active(Menu + "FacebookButton"));
            Assert.Equal(1, AccountManager.Instance.AccountId);

            // After Restart, the id and Facebook id come from the saved account, and the button
            // stays hidden.
            Restart();
            Assert.False(Active(Menu + "FacebookButton"));
            Assert.Equal(1, AccountManager.Instance.AccountId);
            Assert.False(string.IsNullOrEmpty(AccountManager.Instance.FacebookId));
        }

        [Fact]
        public void WithAnAccountTheFacebookLoginNeedsNoServerAndWithoutOneItWaitsForIt()
        {
            ClosedPort();
            Start();
            Click(Menu + "FacebookButton");
            UnityEngine.Engine.Run(1f);
            Assert.True(Active(Menu + "FacebookButton"));
            Assert.Equal(-1, AccountManager.Instance.AccountId);

            AccountManager.Instance.AccountId = 7;
            // With an account id already set, the login finishes on the same frame, with no server
            // request.
            Click(Menu + "FacebookButton");
            Assert.False(Active(Menu + "FacebookButton"));
            Assert.Equal(7, AccountManager.Instance.AccountId);
        }

        [Fact]
        public void UserInfoOpensTheRegistrationOrTheAccountPanelAndNothingOffline()
        {
            Start();
            Environment.SetEnvironmentVariable("POPSTARS_OFFLINE", "1");
            Click(Menu + "UserInfoButton");
            Assert.False(Active("user_panel_2(Clone)"));
            Assert.False(Active("user_panel_l1(Clone)"));

            Environment.SetEnvironmentVariable("POPSTARS_OFFLINE", null);
            Click(Menu + "UserInfoButton");
            Assert.True(Active("user_panel_2(Clone)"));
            Click("user_panel_2(Clone)/CloseButton");
            Assert.False(Active("user_panel_2(Clone)"));
            // With no account the button opens user_panel_2; once an id is set it opens
            // user_panel_l1, which Escape closes.
            AccountManager.Instance.AccountId = 3;
            Click(Menu + "UserInfoButton");
            Assert.True(Active("user_panel_l1(Clone)"));
            Key(UnityEngine.KeyCode.Escape);
            Assert.False(Active("user_panel_l1(Clone)"));
        }

        [Fact]
        public void FirstStartOfADayShowsTheRewardCalendarAndTheClaimClosesIt()
        {
            Start();
            int diamonds = AccountManager.Instance.Diamond;
            // A last login yesterday with a streak of 2 makes today day 3, worth 10 diamonds.
            RestartWithLastLogin(1, 2);
            Assert.Equal(3, AccountManager.Instance.ContinuouslyDay);
            Assert.Equal((diamonds + 10).ToString(), Text(Menu + "DiamondCount"));
            Assert.Equal("xd_64", Sprite(DailyPanel + "/Day3"));
            Assert.Equal("xd_67", Sprite(DailyPanel + "/Day4"));
            Click(DailyPanel + "/GetButton");
            Assert.False(Active(DailyPanel));

            // A second start on the same day shows no calendar and gives nothing more.
            Restart();
            Assert.False(Active(DailyPanel));
            Assert.Equal(diamonds + 10, AccountManager.Instance.Diamond);
        }

        [Fact]
        public void TheStreakStartsAWeekAgainAfterSevenDaysAndRestartsAfterAGap()
        {
            Start();
            int missiles = AccountManager.Instance.GetItemCount(10001);
            RestartWithLastLogin(1, 1);
            Assert.Equal(missiles + 1, AccountManager.Instance.GetItemCount(10001));

            int diamonds = AccountManager.Instance.Diamond;
            // After a 7-day streak the count goes on to 8, worth 5 diamonds, while the calendar
            // marks Day1 as it marked Day3 above, starting a new week.
            RestartWithLastLogin(1, 7);
            Assert.Equal(8, AccountManager.Instance.ContinuouslyDay);
            Assert.Equal(diamonds + 5, AccountManager.Instance.Diamond);
            Assert.Equal("xd_64", Sprite(DailyPanel + "/Day1"));
            Assert.Equal("xd_67", Sprite(DailyPanel + "/Day2"));

            // A last login two days back breaks the streak, which restarts at 1 and gives another
            // 5, for 10 over the saved count.
            RestartWithLastLogin(2, 8);
            Assert.Equal(1, AccountManager.Instance.ContinuouslyDay);
            Assert.Equal(diamonds + 10, AccountManager.Instance.Diamond);
            Assert.Equal("xd_67", Sprite(DailyPanel + "/Day2"));
        }

        [Fact]
        public void HttpTestSceneSendsCreateUserToTheConfiguredServerAndLogsTheReply()
        {
            StartServer();
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                Start("HttpTest");
                // The scene logs the server's reply to Console.Error, and the wait ends once the
                // expected text appears there.
                WaitFor(() => log.ToString().Contains("dddddddddddddd"));
            }
            finally
            {
                Console.SetError(stderr);
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped so that the number
            // can be handed on.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void StartServer()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/api/";
            server = new StandInServer(url);
            server.Start();
            // Set only once the server is listening, so that a game started afterwards finds it
            // up.
            Environment.SetEnvironmentVariable("POPSTARS_SERVER", url);
        }

        /// <summary>Points the game at a port where nothing listens.</summary>
        private void ClosedPort()
        {
            Environment.SetEnvironmentVariable("POPSTARS_SERVER", "http://127.0.0.1:" + FreePort() + "/api/");
        }

        /// <summary>Runs frames until the condition holds, for at most five seconds of real time.</summary>
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails after five real seconds instead of running frames forever.
                Assert.True(clock.Elapsed.TotalSeconds < 5, "timed out");
                UnityEngine.Engine.Step();
            }
        }

        /// <summary>Quits, moves the saved last login back by that many days, sets the saved streak and starts again.</summary>
        private void RestartWithLastLogin(int daysAgo, int streak)
        {
            // Quit and Reset come before the file is read, so that the edit is made on what the
            // quit saved and Restart loads it.
            UnityEngine.Engine.Quit();
            UnityEngine.Engine.Reset();
            string file = Path.Combine(DataFolder, "account.data");
            JsonNode account = JsonNode.Parse(File.ReadAllText(file));
            JsonNode daily = account["daily_reward"];
            // Day numbers are plain integers, so a stored 100 with daysAgo 1 becomes 99, which is
            // yesterday.
            daily["last_login_day"] = (int)daily["last_login_day"] - daysAgo;
            daily["continuously_day"] = streak;
            File.WriteAllText(file, account.ToJsonString());
            Restart();
        }

        private static string Sprite(string path)
        {
            return Find(path).GetComponent<UISprite>().spriteName;
        }
    }
}
