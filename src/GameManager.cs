/*
 * Holds the game's global state in static fields and stores it through SecurePlayerPrefs. One
 * persistent instance loads the values in Awake, and later changes are written back with
 * SavePreferences. Bike and level records are kept under a base key joined with their ID, and are
 * read and saved on demand. Level flow works through selectedLevelIndex, where -1 means no level:
 * LoadLevel records the level, ReadyToLoadLevel opens the scene named after it, and restart, exit
 * and next-level first ask the ad handler for a throttled interstitial. The nested BikeData works
 * out upgrade prices from per-part weights.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Storage keys read and written by name, so changing one loses the value saved under it. The
    /// bike and level keys are prefixes: the ID is appended, e.g. the unlocked key followed by 3
    /// for bike 3.
    /// </summary>
    private readonly static string PREFERENCE_MONEY = "dfspajlfd";
    private readonly static string DEBUG_PREFERENCE_MONEY_TOTAL = "dsfoijflanda";
    private readonly static string PREFERENCE_DONT_SHOW_ADS = "fdsdsaiq";
    private readonly static string PREFERENCE_LEVELS_UNLOCKED = "wqeipodislka";
    private readonly static string PREFERENCE_SELECTED_SOUND_PLAYING = "eadajslkda";
    private readonly static string PREFERENCE_SELECTED_MUSIC_PLAYING = "fsdfjlkadalkm";
    private readonly static string PREFERENCE_GAME_RATED = "okfdslknfadqq";

    private readonly static string PREFERENCE_BIKE_UNLOCKED = "fsdjlfksdfa";      //+uniqueID
    private readonly static string PREFERENCE_BIKE_ENGINE_UPGRADE = "gslkjflkamfa";
    private readonly static string PREFERENCE_BIKE_BRAKES_UPGRADE = "gsljfklajflakjdsad";
    private readonly static string PREFERENCE_BIKE_ARMOUR_UPGRADE = "daslkjflakjlka";
    private readonly static string PREFERENCE_BIKE_HANDLING_UPGRADE = "fajnfkjsdnfa";

    private readonly static string PREFERENCE_LEVEL_COMPLETE = "dsakljfkmad";  //+levelIndex
    private readonly static string PREFERENCE_LEVEL_SCORE = "dasjdkalmsdma";       //+levelIndex
    private readonly static string PREFERENCE_LEVEL_PLAYS = "sdadopkopqwkmdngds";      //+levelIndex
    private readonly static string PREFERENCE_LEVEL_AD_WATCHED = "damxkanfla";      //+levelIndex
    private readonly static string DEBUG_PREFERENCE_LEVEL_MONEY_TOTAL = "vsiojlkqsa";

    public static bool soundPlaying;
    public static bool musicPlaying;
    public static bool isGameRated;

    public static GameObject instance;
    public static GameManager component;

    //SELECTED BIKE
    public static int selectedBikeIndex;
    public static GameObject selectedBikeGameObject;

    //LEVEL
    public static int selectedLevelIndex = -1;

    //GLOBALS
    public static int levelsUnlocked;
    /// <summary>
    /// money is the balance that can be spent. moneyTotal only grows, in AddMoney, and
    /// SubtractMoney leaves it alone.
    /// </summary>
    public static int money;
    public static int moneyTotal;

    public static bool dontShowAds;

    /// <summary>
    /// Copied into the static PLAY_SCENES_CREATED in Awake, where it is used as the highest level
    /// index.
    /// </summary>
    public int playScenesCreated;

    public static bool isGameRestarted;

    public static int PLAY_SCENES_CREATED;

    /// <summary>
    /// Cleared by ReadyToLoadLevel once a level scene is opened.
    /// </summary>
    public static bool isJustLoaded = true;

    public int defaultMoney;

    /// <summary>
    /// When set, every launch wipes all saved data before the preferences are read.
    /// </summary>
    public bool resetSavedData;

    public bool TEST_REMOVE_ADS;
    public GameObject TEST_BIKE;

    void Awake()
    {
        // A copy from a reloaded scene destroys itself before it can touch the saved data.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        instance = this.gameObject;
        component = this;

        PLAY_SCENES_CREATED = playScenesCreated;

        // Every delete, read and write below goes through SecurePlayerPrefs, so it is initialised
        // first.
        SecurePlayerPrefs.Init();

        if (resetSavedData)
        {
            SecurePlayerPrefs.DeleteAll();
        }

        GetPreferences();

        // This runs after GetPreferences, so it overrides the loaded value. The next
        // SavePreferences will also store it.
        if (TEST_REMOVE_ADS)
        {
            dontShowAds = true;
        }
    }

    public void ResetSavedSettings()
    {
        // Reloading after the wipe puts the defaults back into the static fields. Bike and level
        // data are read on demand, so they come back reset too.
        SecurePlayerPrefs.DeleteAll();
        GetPreferences();
    }

    // Use this for initialization
    void Start()
    {
        // Vertical sync is switched off so that the target frame rate takes effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 120;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void AddMoney(int amount)
    {
        money += amount;
        moneyTotal += amount;
        // The new balance is saved before the UI counters start animating.
        SavePreferences();

        GameObject[] moneyUIPoints;
        // Every object tagged MoneyPoints needs a Cash component, or this call fails.
        moneyUIPoints = GameObject.FindGameObjectsWithTag("MoneyPoints");
        foreach (GameObject moneyUIPoint in moneyUIPoints)
        {
            moneyUIPoint.GetComponent<Cash>().CountUpMoney(amount);
        }
    }

    public void SubtractMoney(int amount)
    {
        // Nothing checks the amount against the balance, so callers decide whether a purchase is
        // allowed.
        money -= amount;
        SavePreferences();

        GameObject[] moneyUIPoints;
        moneyUIPoints = GameObject.FindGameObjectsWithTag("MoneyPoints");
        foreach (GameObject moneyUIPoint in moneyUIPoints)
        {
            moneyUIPoint.GetComponent<Cash>().CountDownMoney(amount);
        }
    }

    public void GetPreferences()
    {
        // A fresh install starts with defaultMoney and one unlocked level, with sound and music
        // on.
        money = SecurePlayerPrefs.GetInt(PREFERENCE_MONEY, defaultMoney);

        moneyTotal = SecurePlayerPrefs.GetInt(DEBUG_PREFERENCE_MONEY_TOTAL, 0);
        levelsUnlocked = SecurePlayerPrefs.GetInt(PREFERENCE_LEVELS_UNLOCKED, 1);
        soundPlaying = SecurePlayerPrefs.GetBool(PREFERENCE_SELECTED_SOUND_PLAYING, true);
        musicPlaying = SecurePlayerPrefs.GetBool(PREFERENCE_SELECTED_MUSIC_PLAYING, true);
        dontShowAds = SecurePlayerPrefs.GetBool(PREFERENCE_DONT_SHOW_ADS, false);
        isGameRated = SecurePlayerPrefs.GetBool(PREFERENCE_GAME_RATED, false);
    }

    /// <summary>
    /// Writes every global at once. A change to any of these static fields is stored only when this
    /// runs.
    /// </summary>
    public static void SavePreferences()
    {
        SecurePlayerPrefs.SetInt(PREFERENCE_MONEY, money);

        SecurePlayerPrefs.SetInt(DEBUG_PREFERENCE_MONEY_TOTAL, moneyTotal);
        SecurePlayerPrefs.SetInt(PREFERENCE_LEVELS_UNLOCKED, levelsUnlocked);
        SecurePlayerPrefs.SetBool(PREFERENCE_SELECTED_SOUND_PLAYING, soundPlaying);
        SecurePlayerPrefs.SetBool(PREFERENCE_SELECTED_MUSIC_PLAYING, musicPlaying);
        SecurePlayerPrefs.SetBool(PREFERENCE_DONT_SHOW_ADS, dontShowAds);
        SecurePlayerPrefs.SetBool(PREFERENCE_GAME_RATED, isGameRated);

        SecurePlayerPrefs.Save();
    }

    public static void SetSelectedBikeIndex(int index)
    {
        selectedBikeIndex = index;
        SavePreferences();
    }

    private BikeData RetrieveSavedBikeState(int uniqueID)
    {
        BikeData retrievedData = new BikeData();

        retrievedData.uniqueID = uniqueID;

        // The 1st bike is unlocked by default
        if (uniqueID == 0)
        {
            retrievedData.isUnlocked = SecurePlayerPrefs.GetBool(PREFERENCE_BIKE_UNLOCKED + uniqueID, true);
        }
        else
        {
            retrievedData.isUnlocked = SecurePlayerPrefs.GetBool(PREFERENCE_BIKE_UNLOCKED + uniqueID, false);
        }


        // Parts without a stored value start at upgrade level 0.
        retrievedData.engineUpgradeLevel = SecurePlayerPrefs.GetInt(PREFERENCE_BIKE_ENGINE_UPGRADE + uniqueID, 0);
        retrievedData.brakesUpgradeLevel = SecurePlayerPrefs.GetInt(PREFERENCE_BIKE_BRAKES_UPGRADE + uniqueID, 0);
        retrievedData.armourUpgradeLevel = SecurePlayerPrefs.GetInt(PREFERENCE_BIKE_ARMOUR_UPGRADE + uniqueID, 0);
        retrievedData.handlingUpgradeLevel = SecurePlayerPrefs.GetInt(PREFERENCE_BIKE_HANDLING_UPGRADE + uniqueID, 0);

        return retrievedData;
    }

    private void SaveBikeState(BikeData data)
    {
        SecurePlayerPrefs.SetBool(PREFERENCE_BIKE_UNLOCKED + data.uniqueID, data.isUnlocked);

        SecurePlayerPrefs.SetInt(PREFERENCE_BIKE_ENGINE_UPGRADE + data.uniqueID, data.engineUpgradeLevel);
        SecurePlayerPrefs.SetInt(PREFERENCE_BIKE_BRAKES_UPGRADE + data.uniqueID, data.brakesUpgradeLevel);
        SecurePlayerPrefs.SetInt(PREFERENCE_BIKE_ARMOUR_UPGRADE + data.uniqueID, data.armourUpgradeLevel);
        SecurePlayerPrefs.SetInt(PREFERENCE_BIKE_HANDLING_UPGRADE + data.uniqueID, data.handlingUpgradeLevel);

        SecurePlayerPrefs.Save();
    }

    /// <summary>
    /// With no level selected (-1), it always unlocks one more level. Otherwise it unlocks only
    /// when the highest unlocked level was played. Example with levelsUnlocked 4: playing level 4
    /// raises it to 5, while replaying level 2 changes nothing.
    /// </summary>
    public static void UnlockNextLevel()
    {
        if (selectedLevelIndex == -1)
        {
            levelsUnlocked++;
        }
        else if (selectedLevelIndex == levelsUnlocked)
        {
            levelsUnlocked++;
        }

        SavePreferences();
    }

    /// <summary>
    /// Only records the choice. The scene opens when ReadyToLoadLevel is called.
    /// </summary>
    public static void LoadLevel(int level)
    {
        selectedLevelIndex = level;
    }

    public static void ReadyToLoadLevel()
    {
        isJustLoaded = false;
        // Level scenes must be named by their number, e.g. "3".
        SceneManager.LoadScene(selectedLevelIndex.ToString());
    }

    public static void RestartLevel()
    {
        ResetGamePlay();

        GameObject appodealObject = GameObject.FindGameObjectWithTag("Appodeal");
        if (appodealObject)
        {
            appodealObject.GetComponent<AppodealAdsHandler>().ShowNextLevelInterstitial();
        }

        // Set after ResetGamePlay has cleared it, so the reloaded scene sees it as true.
        isGameRestarted = true;

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void ExitLevel()
    {
        GameObject appodealObject = GameObject.FindGameObjectWithTag("Appodeal");
        if (appodealObject)
        {
            appodealObject.GetComponent<AppodealAdsHandler>().ShowNextLevelInterstitial();
        }

        if (selectedLevelIndex == -1)
        {
            SceneManager.LoadScene("MainScene");
        }
        else
        {
            // Leaving a chosen level returns to the garage and clears the selection, so later
            // calls treat no level as selected.
            GameStateManager.gameState = GameStateManager.GameState.GARAGE;
            selectedLevelIndex = -1;
            ResetGamePlay();
            SceneManager.LoadScene("MainScene");
        }
    }

    /// <summary>
    /// Example with PLAY_SCENES_CREATED 10 and levelsUnlocked 3: winning level 3 gives 4 &gt; 3, so
    /// levelsUnlocked becomes 4. Winning level 10 stops at the first check, and replaying level 2
    /// stops at the second.
    /// </summary>
    public static void UnlockNextLevelAtVictory()
    {
        if (selectedLevelIndex + 1 > PLAY_SCENES_CREATED)
        {
            return;
        }

        if (selectedLevelIndex + 1 <= levelsUnlocked)
        {
            return;
        }

        if (selectedLevelIndex + 1 > levelsUnlocked)
        {
            levelsUnlocked++;
            SavePreferences();
        }

    }

    public void LoadNextLevel()
    {
        ResetGamePlay();

        GameObject appodealObject = GameObject.FindGameObjectWithTag("Appodeal");
        if (appodealObject)
        {
            appodealObject.GetComponent<AppodealAdsHandler>().ShowNextLevelInterstitial();
        }

        // After the last created level there is no next scene, so it exits to MainScene.
        if (selectedLevelIndex == PLAY_SCENES_CREATED)
        {
            ExitLevel();
        }
        else
        {
            selectedLevelIndex++;
            ReadyToLoadLevel();
        }
    }

    private static void ResetGamePlay()
    {
        isGameRestarted = false;
    }

    public class LevelData
    {
        public int levelIndex;
        public bool isComplete;
        public int score;
        public int totalMoney;
        public int plays;

        //CONSTRUCTOR
        public LevelData() { }

        /// <summary>
        /// Every call adds the run's score to totalMoney. It returns true only for a strictly
        /// higher score, so an equal score returns false. It does not change plays or save
        /// anything.
        /// </summary>
        public bool UpdateHighScore(int newScore)
        {
            totalMoney += newScore;

            if (newScore > score)
            {
                score = newScore;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Builds a new object from storage on each call. Changes to it persist only through
    /// SaveLevelData.
    /// </summary>
    public static LevelData GetLevelData(int level)
    {
        LevelData retrievedData = new LevelData();

        retrievedData.levelIndex = level;
        retrievedData.isComplete = SecurePlayerPrefs.GetBool(PREFERENCE_LEVEL_COMPLETE + retrievedData.levelIndex, false);
        retrievedData.plays = SecurePlayerPrefs.GetInt(PREFERENCE_LEVEL_PLAYS + retrievedData.levelIndex, 0);
        retrievedData.score = SecurePlayerPrefs.GetInt(PREFERENCE_LEVEL_SCORE + retrievedData.levelIndex, 0);
        retrievedData.totalMoney = SecurePlayerPrefs.GetInt(DEBUG_PREFERENCE_LEVEL_MONEY_TOTAL + retrievedData.levelIndex, 0);

        return retrievedData;
    }

    public static void SaveLevelData(LevelData data)
    {
        SecurePlayerPrefs.SetInt(PREFERENCE_LEVEL_PLAYS + data.levelIndex, data.plays);
        SecurePlayerPrefs.SetInt(PREFERENCE_LEVEL_SCORE + data.levelIndex, data.score);
        SecurePlayerPrefs.SetInt(DEBUG_PREFERENCE_LEVEL_MONEY_TOTAL + data.levelIndex, data.totalMoney);
        SecurePlayerPrefs.SetBool(PREFERENCE_LEVEL_COMPLETE + data.levelIndex, data.isComplete);

        SecurePlayerPrefs.Save();
    }

    public class BikeData
    {
        public int uniqueID;
        public int price;
        public int upgradesTotalCost;
        public bool isUnlocked;

        public int engineUpgradeLevel;
        public int brakesUpgradeLevel;
        public int armourUpgradeLevel;
        public int handlingUpgradeLevel;

        /// <summary>
        /// The four weights add up to 32. Each part's share of the upgrade budget is its weight
        /// divided by 32.
        /// </summary>
        private float PRICE_FACTOR = 5.5f;
        private float engineWeightFactor = 9f;
        private float brakesWeightFactor = 5f;
        private float armourWeightFactor = 11f;
        private float handlingWeightFactor = 7f;

        private float totalWeight;

        public BikeData()
        {
            totalWeight = engineWeightFactor + brakesWeightFactor + armourWeightFactor + handlingWeightFactor;
        }

        public int GetEngineUpgradeCost()
        {
            return GetUpgradeCost(engineWeightFactor, engineUpgradeLevel);
        }

        public int GetBrakesUpgradeCost()
        {
            return GetUpgradeCost(brakesWeightFactor, brakesUpgradeLevel);
        }

        public int GetArmourUpgradeCost()
        {
            return GetUpgradeCost(armourWeightFactor, armourUpgradeLevel);
        }

        public int GetHandlingUpgradeCost()
        {
            return GetUpgradeCost(handlingWeightFactor, handlingUpgradeLevel);
        }

        /// <summary>
        /// upgradesTotalCost is not loaded by GetBikeData, so callers must set it; while it is 0,
        /// every cost is 0. The result is -1 once a part is at level 10. Example with
        /// upgradesTotalCost 11000, engine at level 0: 11000/5.5 = 2000, times 9/32 times 1/10
        /// gives 56.25. That divided by 5 rounds to 11, so the cost is 55. At level 9 the same
        /// steps give 112.5, which Mathf.Round rounds to the even 112, so the cost is 560.
        /// </summary>
        private int GetUpgradeCost(float upgradeWeightFactor, int upgradeLevel)
        {
            upgradeLevel += 1;

            if (upgradeLevel > 10)
            {
                return -1;
            }

            float upgradeWeight = upgradeWeightFactor / totalWeight;
            float adjustedUpgradesTotal = (upgradesTotalCost / PRICE_FACTOR);
            int cost = 5 * (int)Mathf.Round(((adjustedUpgradesTotal * upgradeWeight) * upgradeLevel / 10) / 5);
            return cost;
        }
    }

    public BikeData GetBikeData(int uniqueID)
    {
        return RetrieveSavedBikeState(uniqueID);
    }

    public void SaveBikeData(BikeData data)
    {
        SaveBikeState(data);
    }
}
