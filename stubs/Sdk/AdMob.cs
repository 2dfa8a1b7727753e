// Stand-in for the Google Mobile Ads (AdMob) Unity plugin behind the game's AdModsHelper: a banner
// and a full-screen ad that draw nothing, report loaded once loaded, and count their Show/Hide calls
// (each also logged, so the host shows them).
namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public int ShowCount;
        public int HideCount;

        public void Show()
        {
            ShowCount++;
            UnityEngine.Debug.Log("AdMob: banner shown");
        }

        public void Hide()
        {
            HideCount++;
            UnityEngine.Debug.Log("AdMob: banner hidden");
        }
    }

    public class InterstitialAd
    {
        public int ShowCount;
        private bool loaded;

        public void LoadAd()
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            ShowCount++;
            UnityEngine.Debug.Log("AdMob: full-screen ad shown");
        }
    }
}
