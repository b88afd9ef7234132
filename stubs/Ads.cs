// Stand-in for the ad service (the AdMob banner and interstitial): nothing is shown and no
// network is used; the banner and the interstitial only record what was asked, for the host.
namespace Ads
{
    public static class Banner
    {
        public static bool shown;

        public static void Show()
        {
            shown = true;
        }

        public static void Hide()
        {
            shown = false;
        }
    }

    public static class Interstitial
    {
        public static int shownCount;

        public static void Show()
        {
            shownCount++;
        }
    }

    public static class AdRecord
    {
        public static void Reset()
        {
            Banner.shown = false;
            Interstitial.shownCount = 0;
        }
    }
}
