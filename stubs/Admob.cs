// Stand-in for the ad service's plug-in (admob.Admob), written from GameManager's calls. No ad is
// fetched: a loaded interstitial is ready, and showing one prints it and counts it.
namespace admob
{
    public class Admob
    {
        static Admob instance;
        bool loaded;
        // For the host: how many interstitials were shown.
        public int shown;

        public static Admob Instance() { return instance ?? (instance = new Admob()); }

        public void initAdmob(string bannerID, string fullID) { UnityEngine.Debug.Log("Admob: init " + fullID); }
        public void setForChildren(bool forChildren) { }
        public void loadInterstitial() { loaded = true; }
        public bool isInterstitialReady() { return loaded; }
        public void showInterstitial()
        {
            loaded = false;
            shown++;
            UnityEngine.Debug.Log("Admob: interstitial shown");
        }
    }
}
