// Stand-in for the Appodeal ad SDK (not the SDK): no ad network is reached. Showing an ad type
// that was initialized "shows" it at once through the registered listener; anything else shows nothing.
namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener { }

    public interface IInterstitialAdListener
    {
        void onInterstitialShown();
        void onInterstitialClosed();
    }

    public interface ISkippableVideoAdListener
    {
        void onSkippableVideoShown();
        void onSkippableVideoFinished();
        void onSkippableVideoClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int SKIPPABLE_VIDEO = 2;
        public const int REWARDED_VIDEO = 4;

        /// <summary>The reward that a finished rewarded video reports.</summary>
        public const int RewardAmount = 1;
        public const string RewardName = "reward";

        private static int initializedTypes;
        private static IInterstitialAdListener interstitialListener;
        private static ISkippableVideoAdListener skippableListener;
        private static IRewardedVideoAdListener rewardedListener;

        public static void setLogging(bool logging) { }
        public static void setTesting(bool testing) { }
        public static void disableNetwork(string network) { }
        public static void confirm(int adTypes) { }
        public static void setBannerCallbacks(IBannerAdListener listener) { }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitialListener = listener;
        public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) => skippableListener = listener;
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedListener = listener;

        public static void initialize(string appKey, int adTypes) => initializedTypes |= adTypes;

        /// <summary>Shows the first asked-for type that was initialized; false where none was.</summary>
        public static bool show(int adTypes)
        {
            // The listener callbacks run at once and in order inside this call, so the whole ad is
            // shown and closed before show returns. The real SDK calls them later, as the user
            // watches and closes the ad.
            int types = adTypes & initializedTypes;
            if ((types & INTERSTITIAL) != 0 && interstitialListener != null)
            {
                interstitialListener.onInterstitialShown();
                interstitialListener.onInterstitialClosed();
            }
            else if ((types & SKIPPABLE_VIDEO) != 0 && skippableListener != null)
            {
                skippableListener.onSkippableVideoShown();
                skippableListener.onSkippableVideoFinished();
                skippableListener.onSkippableVideoClosed();
            }
            else if ((types & REWARDED_VIDEO) != 0 && rewardedListener != null)
            {
                rewardedListener.onRewardedVideoShown();
                // The reward is always 1 named "reward", where the real SDK reports the amount and
                // name set for the app.
                rewardedListener.onRewardedVideoFinished(RewardAmount, RewardName);
                rewardedListener.onRewardedVideoClosed();
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
