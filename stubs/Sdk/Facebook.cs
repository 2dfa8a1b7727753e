// Stand-in for the Facebook SDK for Unity behind the game's FacebookHelper: a login that always
// succeeds and answers with a newly generated user id.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogIn(Action<string> onLoggedIn)
        {
            onLoggedIn(Guid.NewGuid().ToString("N"));
        }
    }
}
