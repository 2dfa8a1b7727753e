using Facebook.Unity;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Facebook login. The returned user id is stored in the account, and a RefreshUI event lets
    /// the menu hide its Facebook button.
    /// </summary>
    public class FacebookHelper
    {
        private static FacebookHelper instance;

        private FacebookHelper()
        {
        }

        public static FacebookHelper Instance
        {
            get
            {
                if (instance == null)
                    instance = new FacebookHelper();
                return instance;
            }
        }

        public void Login()
        {
            FB.LogIn((string userId) =>
            {
                AccountManager.Instance.FacebookId = userId;
                EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshUI));
            });
        }
    }
}
