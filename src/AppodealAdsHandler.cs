/*
 * Keeps one ad controller alive across scenes, sets up the Appodeal SDK and registers itself as
 * the listener for banner, interstitial, skippable and rewarded video events. Interstitials shown
 * between levels are throttled by a static flag: a coroutine clears it and sets it again after
 * levelAdInterval seconds. Rewarded videos are requested through several entry points, and each
 * one records who asked. When a rewarded video finishes, that recorded caller is told that double
 * cash was earned, but only if it is a GameOver or Victory. Most other callbacks only print their
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Api;

public class AppodealAdsHandler : MonoBehaviour, AppodealAds.Unity.Common.IInterstitialAdListener, AppodealAds.Unity.Common.IBannerAdListener, AppodealAds.Unity.Common.ISkippableVideoAdListener, AppodealAds.Unity.Common.IRewardedVideoAdListener
{
    public string androidAppKey;
    public string iOSAppKey;

    /// <summary>
    /// Number of seconds after a level ad is requested during which ShowNextLevelInterstitial
    /// requests nothing.
    /// </summary>
    public float levelAdInterval;

    /// <summary>
    /// When set, Start skips Init, so this object never initialises the SDK. This is separate from
    /// GameManager.dontShowAds.
    /// </summary>
    public bool dontShowAds;
    public bool setLogging;
    public bool setTesting;

    public static AppodealAdsHandler instance;

    /// <summary>
    /// Static, so the last LevelItem and GameManager handed to showRewardedOrVideo are shared by
    /// every instance.
    /// </summary>
    private static LevelItem callback;
    private static GameManager callbackGm;

    /// <summary>
    /// Decides who is rewarded in onRewardedVideoFinished. The showRewardedOrVideo overloads set it
    /// to null, so their videos grant no double cash.
    /// </summary>
    private MonoBehaviour doubleCashCaller;

    private static bool isJustLoaded = true;
    /// <summary>
    /// False while LevelAdTimer is waiting, true otherwise.
    /// </summary>
    private static bool canShowLevelAd = true;

    void Awake()
    {
        // A copy that arrives with a later scene destroys itself, so the first object, kept by
        // DontDestroyOnLoad, stays the only one. Unity treats a destroyed instance as false, so a
        // new copy can take over after one is destroyed.
        if (instance && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void Start()
    {
        if (!dontShowAds)
        {
            Init();
        }
    }

    public void Init()
    {
        if (setLogging == true)
        {
            Appodeal.setLogging(true);
        }
        else
        {
            Appodeal.setLogging(false);
        }

        if (setTesting == true)
        {
            Appodeal.setTesting(true);
        }
        else
        {
            Appodeal.setTesting(false);
        }

        // Turns off one ad network by name before initialisation.
        Appodeal.disableNetwork("chartboost");

        Appodeal.confirm(Appodeal.SKIPPABLE_VIDEO);

        // The listeners are set before initialize, so events from the first ad loads already reach
        // these methods.
        Appodeal.setBannerCallbacks(this);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setSkippableVideoCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);

        // The type mask asks for interstitial, skippable and rewarded video only. Banner callbacks
        // are registered, but banners are not requested here.
        Appodeal.initialize(androidAppKey, Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO | Appodeal.REWARDED_VIDEO);
    }

    public void ShowNextLevelInterstitial()
    {
        // Reads GameManager's static flag, not this component's own dontShowAds field.
        if (!GameManager.dontShowAds)
        {
            print("Showing next level ad");
            // Example with levelAdInterval 60: a restart requests an ad and starts the timer. A
            // second restart 20 seconds later shows nothing. After 60 seconds the flag is true
            // again.
            if(canShowLevelAd == true)
            {
                Appodeal.show(Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO);
                StartCoroutine(LevelAdTimer());
            }
        }
    }

    /// <summary>
    /// The caller is kept until another rewarded video is asked for; a later call replaces it, so
    /// only the most recent caller gets the reward.
    /// </summary>
    public void ShowDoubleCashRewardedVideo(MonoBehaviour doubleCashCallback)
    {
        doubleCashCaller = doubleCashCallback;

        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    public void showRewardedOrVideo(GameManager gameManager)
    {
        callbackGm = gameManager;
        // Clearing the caller stops a GameOver or Victory left over from an earlier double-cash
        // request from being rewarded for this video.
        doubleCashCaller = null;
        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    public void showRewardedOrVideo(LevelItem cb)
    {
        callback = cb;
        doubleCashCaller = null;
        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    IEnumerator LevelAdTimer()
    {
        canShowLevelAd = false;
        yield return new WaitForSeconds(levelAdInterval);
        canShowLevelAd = true;
    }

    public void onBannerLoaded()
    {
        print("Banner loaded");
    }

    public void onBannerFailedToLoad()
    {
        print("Banner failed");
    }

    public void onBannerShown()
    {
        print("Banner opened");
    }

    public void onBannerClicked()
    {
        print("banner clicked");
    }

    public void onInterstitialLoaded()
    {
        print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        print("Interstitial failed");
    }

    public void onInterstitialShown()
    {
        print("Interstitial opened");
    }

    public void onInterstitialClicked()
    {
        print("Interstitial clicked");
    }

    public void onInterstitialClosed()
    {
        print("Interstitial closed");
    }

    public void onSkippableVideoLoaded()
    {
        print("Skippable Video loaded");
    }

    public void onSkippableVideoFailedToLoad()
    {
        print("Skippable Video failed");
    }

    public void onSkippableVideoShown()
    {
        print("Skippable Video opened");
    }

    public void onSkippableVideoClosed()
    {
        print("Skippable Video closed");
    }

    public void onSkippableVideoFinished()
    {
        print("Skippable Video finished");
    }

    public void onNonSkippableVideoFailedToLoad()
    {
        print("NonSkippable Video failed");
    }

    public void onNonSkippableVideoFinished()
    {
        print("NonSkippable Video finished");
    }

    public void onNonSkippableVideoShown()
    {
        print("NonSkippable Video opened");
    }

    public void onNonSkippableVideoClosed()
    {
        print("NonSkippable Video closed");
    }

    public void onNonSkippableVideoLoaded()
    {
        print("NonSkippable Video loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        print("Rewarded Video failed");
    }

    /// <summary>
    /// The reward amount and name from the SDK are ignored; the reward depends only on the type of
    /// the stored caller. A null caller or any other type gets nothing.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name)
    {
        if (doubleCashCaller is GameOver)
        {
            GameOver gameOver = doubleCashCaller as GameOver;
            gameOver.DoubleCashEarned();
        }
        else if (doubleCashCaller is Victory)
        {
            Victory victory = doubleCashCaller as Victory;
            victory.DoubleCashEarned();
        }
    }

    public void onRewardedVideoLoaded()
    {
        print("Rewarded Video loaded");
    }

    public void onRewardedVideoShown()
    {
        print("Rewarded Video opened");
    }

    public void onRewardedVideoClosed()
    {
        print("Rewarded Video closed");
    }
}
