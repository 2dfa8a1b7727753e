using GoogleMobileAds.Api;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Holds the AdMob banner shown during a game and the full-screen ad shown on pause and after
    /// a round. The full-screen ad is loaded when the helper is first used.
    /// </summary>
    public class AdModsHelper
    {
        private static AdModsHelper instance;

        public BannerView adMobShower = new BannerView();
        public InterstitialAd adMobRewarder = new InterstitialAd();

        private AdModsHelper()
        {
            adMobRewarder.LoadAd();
        }

        public static AdModsHelper Instance
        {
            get
            {
                if (instance == null)
                    instance = new AdModsHelper();
                return instance;
            }
        }
    }
}
