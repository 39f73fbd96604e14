using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 	LEVEL MANAGER
/// 	this the main script for the game
/// </summary>
public class LevelManager : GalmeraBehaviour 
{
	/* *********************************** VARIABLES *********************************** */

	/// <summary>
	/// Level amd other info
	/// </summary>
	public LevelInfo[] m_LevelInfo;				// scriptable object for storing info of each levels
	public LuckInfo[] m_LuckInfo;				// scriptable object for retries where you get lucky
	public PowerupInfo[] m_PowerupInfo;			// scriptable object for powerups you can buy at the store
	public PodUpgradeInfo[] m_PodUpgradeInfo;	// scriptable object for pod upgrades you can buy at the store
	public GemPackInfo[] m_GemPackInfo;			// scriptable object for gem packs you can buy at the store
	public AmuletPackInfo[] m_AmuletPackInfo;	// scriptable object for amulet packs you can buy at the store
	
	/// <summary>
	/// URLs to link other apps, rate this app and download the soundtrack
	/// </summary>
	public string[] m_AmazonLinkURLs;
	public string[] m_AndroidLinkURLs;
	public string[] m_iOSLinkURLs;
	
	private int m_iCurrentLevel;						// current level we are playing

	private int m_iCurrentLevelItems;					// sum of number of items collected from all types
	private int m_iCurrentLevelMatches;					// number of matches on the current level only 
	private int m_iCurrentLevelHiddenItems;				// number of hidden items on the current level only
	
	private int m_iTotalItems;							// total number of items collected from all levels and all types
	/// <summary>
	/// Sized 5 to match the fixed level bound used by the getters and adders below.
	/// </summary>
	private int[] m_iLevelItems = new int[5];			// total number of items collected per level, of all types
	
	private int[] m_iLevelItemMatches = new int[5];		// total number of item row/col maches per level
	
	private int m_iTotalMatches;						// total number of row/col matches
	
	private int m_iTotalHiddenItems;					// total number of hidden items
	
	private int m_iTotalAmulets;						// total number of amulets opened
	
	private int m_iTotalFuelBoosts;						// total number of fuel boosts collected
	
	private int m_iTotalQuests;							// total number of quests completed

	private int m_iOriginalCoins;						// holds the coin for the user upon entering the store and/or starting the game
	private int[] m_iOriginalLevelItems = new int[5];	// holds the items per level for the user upon entering the store and/or starting the game
	private int[] m_iOriginalBestScore = new int[5];	// holds the score per level for the user upon entering the store and/or starting the game

	private int[] m_iTotalLevelItems = new int[5];				// total number of gems per level, of all types
	private int[] m_iTotalLevelItemMatches = new int[5];		// store total number of item row/col maches per level

	/// <summary>
	/// Points
	/// </summary>
	private float m_fLevelPoints;						// holds the total points in a single level, point = item collected
	private int m_iMultiplier = 1;						// multiplies point with its value
	private int m_iMultiplierThresholdCount = 1;		// used to set the delay between point multiplications
	private float m_fUniversalScore;					// amount of points accumulated thruout all games

	/// <summary>
	/// Timer
	/// </summary>
	private float m_fTimeScale = 1.0f;					// applied to game clock; 0 = slow mo; 1 = normal
	private float m_fTimeLeft = 0.0f;						// remaining time left for this level, level over if zero
	private float m_fTotalLevelTime = 0.0f;				// total level time so far; sum of all levels
	private float m_fItemLifeSpan = 15.0f;				// decay time of item, how long will it last on the screen before fading out

	/// <summary>
	/// States
	/// </summary>
	private bool m_bLevelStarted = false;				// flag to determine start of level
	private bool m_bLevelPaused = false;				// flag to determine paused level
	private bool m_bNewHighScore = false;				// true if we just played with the high score at the end level
	private bool m_bPlayOneShots = true;				// if true, it flags AudioManager to play one shot sound effects

	/// <summary>
	/// This is only for the mini game
	/// </summary>
	private bool m_bMiniGameStarted = false;			// flag to determine if we started the mini game
	private int m_iLevelMiniGamePoints = 0;				// current points the user accumulated for this level only
	private int m_iMiniGameBestScore = 0;				// store the highest score in the mini game
	private int m_iMiniGameScore = 0;					// score for the current attempt of mini game
	private int m_iMiniGameItems = 0;					// number of items in the current attempt of mini game
	private int[] m_iMiniGameItemsByType = new int[5];	// total number of gems per type
	
	/// <summary>
	/// Stores the shipback and front texture
	/// </summary>
	private Texture m_tShipBack, m_tShipFront;			// used by the animation connector script


	/* *********************************** PUBLIC FUNCTIONS *********************************** */

	private static LevelManager _instance = null;
	public  static LevelManager Instance
	{
		get
		{
			if (!_instance)
			{
				// Lookup is lazy: a LevelManager already in the scene wins; otherwise the prefab
				// at Resources "Scripts/LevelManager" is spawned and kept across scene loads.
				_instance = (LevelManager)FindObjectOfType(typeof(LevelManager));
				if (!_instance)
				{
					// Instantiating an active prefab runs Awake, and with it LoadPrefs, before the
					// instance is handed back here.
					GameObject ToDontDestroy = (GameObject)Instantiate(Resources.Load("Scripts/LevelManager"));
					DontDestroyOnLoad(ToDontDestroy);
					_instance = ToDontDestroy.GetComponent<LevelManager>();
				}
			}
			
			return _instance;
		}
	}

	void Awake()
	{
		// load from prefs
		LoadPrefs(false);
	}

	/// <summary>
	/// checks if this is the first time the user is using this app
	/// </summary>
	/// <value><c>true</c> if check for first time; otherwise, <c>false</c>.</value>
	public bool CheckForFirstTime
	{
		// Reading this has a side effect: the first read writes the key and returns true, every
		// later read returns false, so read it once and keep the result. It uses
		// UnityEngine.PlayerPrefs, not ProfilePrefs.PlayerPrefs like the rest of this class.
		get
		{
			if(PlayerPrefs.HasKey("FirstTime"))
			{
				return false;
			}
			else
			{
				PlayerPrefs.SetInt("FirstTime", 1);
				return true;
			}
		}
	}

	/// <summary>
	/// load all data from player prefs
	/// </summary>
	/// <param name="reset">If set to <c>true</c> reset.</param>
	public void LoadPrefs(bool reset)
	{
		// Level selection always restarts at level 0 whenever prefs are loaded or reset.
		m_iCurrentLevel = 0;

		// level scores
		for(int i = 0; i < m_LevelInfo.Length; i++)
		{
			m_LevelInfo[i].m_BestScore = reset ? 0 : ProfilePrefs.PlayerPrefs.GetFloat("BestScore_" + i, 0);
			// With no stored value, or on reset, level 0 gets 1 and every other level 0, cast to
			// LevelLockStatus, so only the first level is open on a new profile.
			m_LevelInfo[i].m_LockStatus = (LevelLockStatus)(reset ? (i > 0 ? 0 : 1) : ProfilePrefs.PlayerPrefs.GetInt("LevelUnlocked_" + i, (i > 0 ? 0 : 1)));
	
		}
		
		// powerup info
		m_PowerupInfo[0].m_Level = reset ? -1 : ProfilePrefs.PlayerPrefs.GetInt("PowerupLevel_0", 0);
		for(int i = 1; i < m_PowerupInfo.Length; i++)
		{
			// Unsaved powerups load as level 0, but a reset puts them at -1, which makes the next
			// price m_Cost[0].
			m_PowerupInfo[i].m_Level = reset ? -1 : ProfilePrefs.PlayerPrefs.GetInt("PowerupLevel_" + i, 0);
			print(m_PowerupInfo[i].m_Level.ToString());
		}
		
		// pod upgrade info
		m_PodUpgradeInfo[0].m_Status = reset ? 1 : ProfilePrefs.PlayerPrefs.GetInt("PodUpgradeStatus_0", 1);
		for(int i = 1; i < m_PodUpgradeInfo.Length; i++)
		{
			m_PodUpgradeInfo[i].m_Status = reset ? -1 : ProfilePrefs.PlayerPrefs.GetInt("PodUpgradeStatus_" + i, -1);
		}

		// all time item collected regardless of the level
		m_iTotalItems = reset ? 0 : ProfilePrefs.PlayerPrefs.GetInt("Items", 0);
		// all time level items collected
		for(int i = 0; i < 5; i++)
		{
			m_iTotalLevelItems[i] = reset ? 0 : ProfilePrefs.PlayerPrefs.GetInt("Level" + i + "Items", 0);
		}
		
		// all time mini game stats
		m_iMiniGameBestScore = reset ? 0 : ProfilePrefs.PlayerPrefs.GetInt("MiniGameBestScore", 0);
		
		// all time stats
		m_iTotalMatches = reset ? 0 : ProfilePrefs.PlayerPrefs.GetInt("Matches", 0);
		m_iTotalHiddenItems = reset ? 0 : ProfilePrefs.PlayerPrefs.GetInt("HiddenItems", 0);
		m_fUniversalScore = reset ? 0 : ProfilePrefs.PlayerPrefs.GetFloat("UniversalScore", 0);
		m_iTotalAmulets = reset ? 0 : ProfilePrefs.PlayerPrefs.GetInt("TotalAmulets", 0);
		m_iTotalFuelBoosts = reset ? 0 : ProfilePrefs.PlayerPrefs.GetInt("TotalFuelBoosts", 0);
		m_iTotalQuests = reset ? 0 : ProfilePrefs.PlayerPrefs.GetInt("TotalQuests", 0);

		// broadcast message to let other objects know
		Messenger.Broadcast("LoadedPrefs");
	}

	/// <summary>
	/// Saves the prefs.
	/// </summary>
	public void SavePrefs()
	{
		// level
		ProfilePrefs.PlayerPrefs.SetInt("NextLevel", m_iCurrentLevel);
		
		// level scores
		for(int i = 0; i < m_LevelInfo.Length; i++)
		{
			ProfilePrefs.PlayerPrefs.SetFloat("BestScore_" + i, m_LevelInfo[i].m_BestScore);
			ProfilePrefs.PlayerPrefs.SetInt("LevelUnlocked_" + i, (int)m_LevelInfo[i].m_LockStatus);
		}
		
		// powerup info
		for(int i = 0; i < m_PowerupInfo.Length; i++)
		{
			ProfilePrefs.PlayerPrefs.SetInt("PowerupLevel_" + i, m_PowerupInfo[i].m_Level);
		}
		
		// pod upgrade info
		for(int i = 0; i < m_PodUpgradeInfo.Length; i++)
		{
			ProfilePrefs.PlayerPrefs.SetInt("PodUpgradeStatus_" + i, m_PodUpgradeInfo[i].m_Status);
		}

		// all time item collected regardless of the level
		ProfilePrefs.PlayerPrefs.SetInt("Items", m_iTotalItems);
		// all time level items collected
		for(int i = 0; i < 5; i++)
		{
			ProfilePrefs.PlayerPrefs.SetInt("Level" + i + "Items", m_iTotalLevelItems[i]);
		}

		// all time mini game stats
		ProfilePrefs.PlayerPrefs.SetInt("MiniGameBestScore", m_iMiniGameBestScore);

		// all time stats
		ProfilePrefs.PlayerPrefs.SetInt("Matches", m_iTotalMatches);
		ProfilePrefs.PlayerPrefs.SetInt("HiddenItems", m_iTotalHiddenItems);
		ProfilePrefs.PlayerPrefs.SetFloat("UniversalScore", m_fUniversalScore);
		ProfilePrefs.PlayerPrefs.SetInt("TotalAmulets", m_iTotalAmulets);
		ProfilePrefs.PlayerPrefs.SetInt("TotalFuelBoosts", m_iTotalFuelBoosts);
		ProfilePrefs.PlayerPrefs.SetInt("TotalQuests", m_iTotalQuests);
		
		// save it
		ProfilePrefs.PlayerPrefs.Save();
	}

	/// <summary>
	/// Shows the elder reveal.
	/// </summary>
	/// <returns><c>true</c>, if show the elder was displayed for the first time, <c>false</c> otherwise.</returns>
	/// <param name="level">Level to display</param>
	public bool ShowElderReveal(int level)
	{
		// The flag is stored as the string "True" or "False", and a missing key counts as "True",
		// so each level reports true once and false after that. The change only reaches storage
		// when prefs are saved.
		if(ProfilePrefs.PlayerPrefs.GetString("ElderRevealLevel" + level.ToString(), "True") == "True")
		{
			ProfilePrefs.PlayerPrefs.SetString("ElderRevealLevel" + level.ToString(), "False");

			// once only
			return true;
		}

		return false;
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="LevelManager"/> has X2.
	/// </summary>
	/// <value><c>true</c> if has X2; otherwise, <c>false</c>.</value>
	public bool HasX2
	{
		get
		{
			// Non-consumable 0, the same index BuyX2GemsNonConsumable purchases.
			return StoreManager.Instance.HasNonConsumable(0);
		}
	}

	/// <summary>
	/// Gets the current coins.
	/// </summary>
	/// <value>The current coins.</value>
	public int CurrentCoins 
	{
		// Consumable 0 holds coins and consumable 1 amulets in StoreManager; BuyGemsConsumable
		// also buys index 0.
		get{ return StoreManager.Instance.GetConsumableCount(0); }
		set{ StoreManager.Instance.SetConsumableCount(0, value); }
	}
	
	/// <summary>
	/// Gets the current amulets.
	/// </summary>
	/// <value>The current amulets.</value>
	public int CurrentAmulets 
	{ 
		get{ return StoreManager.Instance.GetConsumableCount(1); }
		set{ StoreManager.Instance.SetConsumableCount(1, value); }
	}

	/// <summary>
	/// Gets the total items.
	/// </summary>
	/// <value>The total items.</value>
	public int TotalItems
	{
		get
		{
			return m_iTotalItems;
		}
	}

	/// <summary>
	/// Gets the total level items.
	/// </summary>
	/// <returns>The total level items.</returns>
	/// <param name="level">Level.</param>
	public int GetTotalLevelItems(int level)
	{
		// The bound is the fixed array size of 5, not m_LevelInfo.Length; any other level returns
		// 0.
		if(0 <= level && level < 5)
		{
			return m_iTotalLevelItems[level];
		}
		
		return 0;
	}
	
	/// <summary>
	/// Gets the total matches.
	/// </summary>
	/// <value>The total matches.</value>
	public int TotalMatches
	{
		get
		{
			return m_iTotalMatches;
		}
	}
	
	/// <summary>
	/// Gets the total level item matches for the specified level.
	/// </summary>
	/// <returns>The total level item matches.</returns>
	/// <param name="level">Level.</param>
	public int GetTotalLevelItemMatches(int level)
	{
		if(0 <= level && level < 5)
		{
			return m_iTotalLevelItemMatches[level];
		}
		
		return 0;
	}

	/// <summary>
	/// Gets or sets the current level.
	/// </summary>
	/// <value>The current level.</value>
	public int CurrentLevel
	{
		get
		{
			return m_iCurrentLevel;
		}
		set
		{
			// avoid outbounds
			m_iCurrentLevel = (value >= 0 && value < m_LevelInfo.Length) ? value : 0;
		}
	}

	/// <summary>
	/// Gets the highest level unlocked.
	/// </summary>
	/// <value>The highest level unlocked.</value>
	public int HighestLevelUnlocked
	{
		get
		{
			// Checks from the top down and returns a 1-based count, so m_LevelInfo needs at least
			// 5 entries; level 0 is counted as always open.
			if(m_LevelInfo[4].m_LockStatus != LevelLockStatus.eLocked)
			{
				return 5;
			}
			else if(m_LevelInfo[3].m_LockStatus != LevelLockStatus.eLocked)
			{
				return 4;
			}
			else if(m_LevelInfo[2].m_LockStatus != LevelLockStatus.eLocked)
			{
				return 3;
			}
			else if(m_LevelInfo[1].m_LockStatus != LevelLockStatus.eLocked)
			{
				return 2;
			}

			return 1;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is last level.
	/// </summary>
	/// <value><c>true</c> if this instance is last level; otherwise, <c>false</c>.</value>
	public bool LastLevel
	{
		get
		{
			// True when the current index is the last entry of m_LevelInfo.
			return ((m_iCurrentLevel + 1) >= m_LevelInfo.Length);
		}
	}

	/// <summary>
	/// Gets or sets the mini game score.
	/// </summary>
	/// <value>The mini game score.</value>
	public int MiniGameScore
	{
		get{ return Mathf.RoundToInt(m_iMiniGameScore); }
		set{ m_iMiniGameScore = value; }
	}
	
	/// <summary>
	/// Gets or sets the current mini game items.
	/// </summary>
	/// <value>The current mini game items.</value>
	public int CurrentMiniGameItems
	{
		get{ return Mathf.RoundToInt(m_iMiniGameItems); }
		set{ m_iMiniGameItems = value; }
	}

	/// <summary>
	/// Gets the mini game items by type.
	/// </summary>
	/// <returns>The mini game items by type.</returns>
	/// <param name="type">Type.</param>
	public int GetMiniGameItemsByType(int type)
	{
		// No bounds check here, unlike AddToMiniGameItems: type must be 0 to 4.
		return m_iMiniGameItemsByType[type];
	}
	
	/// <summary>
	/// Gets the current level points.
	/// </summary>
	/// <value>The current level points.</value>
	public int CurrentLevelPoints
	{
		get{ return Mathf.RoundToInt(m_fLevelPoints); }
	}

	/// <summary>
	/// Gets or sets the current level mini game points.
	/// </summary>
	/// <value>The current level mini game points.</value>
	public int CurrentLevelMiniGamePoints
	{
		get{ return m_iLevelMiniGamePoints; }
		set{ m_iLevelMiniGamePoints = value; }
	}

	/// <summary>
	/// Gets the current level items.
	/// </summary>
	/// <value>The current level items.</value>
	public int CurrentLevelItems
	{
		get{ return Mathf.RoundToInt(m_iCurrentLevelItems); }
	}

	/// <summary>
	/// Gets the total items from a level.
	/// </summary>
	/// <returns>The level items.</returns>
	/// <param name="level">Level.</param>
	public int GetLevelItems(int level)
	{
		if(0 <= level && level < 5)
		{
			return Mathf.RoundToInt(m_iLevelItems[level]);
		}
		
		return 0;
	}

	/// <summary>
	/// Gets the item matches in the current level.
	/// </summary>
	/// <value>The current matches.</value>
	public int CurrentMatches
	{
		get
		{
			return Mathf.RoundToInt(m_iCurrentLevelMatches);
		}
	}
	
	/// <summary>
	/// Gets the item matches from a level.
	/// </summary>
	/// <returns>The level item matches.</returns>
	/// <param name="level">Level.</param>
	public int GetLevelItemMatches(int level)
	{
		if(0 <= level && level < 5)
		{
			return Mathf.RoundToInt(m_iLevelItemMatches[level]);
		}
		
		return 0;
	}

	/// <summary>
	/// Gets the current hidden items.
	/// </summary>
	/// <value>The current hidden items.</value>
	public int CurrentHiddenItems
	{
		get{ return Mathf.RoundToInt(m_iCurrentLevelHiddenItems); }
	}
	
	/// <summary>
	/// Gets the multiplier.
	/// </summary>
	/// <value>The multiplier.</value>
	public int CurrentMultiplier
	{
		get{ return Mathf.RoundToInt(m_iMultiplier); }
	}
	
	/// <summary>
	/// Gets the current best score.
	/// </summary>
	/// <value>The current best score.</value>
	public int CurrentBestScore
	{
		get{ return Mathf.RoundToInt(m_LevelInfo[CurrentLevel].m_BestScore); }
	}

	/// <summary>
	/// Gets the total level time so far (sum of all levels until this moment).
	/// </summary>
	/// <value>The total level time.</value>
	public float TotalLevelTime
	{
		get{ return m_fTotalLevelTime; }
	}

	/// <summary>
	/// Gets the total amulets.
	/// </summary>
	/// <value>The total amulets.</value>
	public int TotalAmulets
	{
		get{ return m_iTotalAmulets; }
	}

	/// <summary>
	/// Gets or sets the universal score.
	/// </summary>
	/// <value>The universal score.</value>
	public float UniversalScore
	{
		// Rounds to a whole number but still hands back a float.
		get{ return Mathf.RoundToInt(m_fUniversalScore); }
		set{ m_fUniversalScore = value; }
	}

	/// <summary>
	/// Gets a value indicating whether this instance level is running.
	/// </summary>
	/// <value><c>true</c> if this instance is level running; otherwise, <c>false</c>.</value>
	public bool IsLevelRunning
	{
		get{ return m_bLevelStarted && !m_bLevelPaused; }
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is new high score.
	/// </summary>
	/// <value><c>true</c> if this instance is new high score; otherwise, <c>false</c>.</value>
	public bool IsNewHighScore
	{
		get{ return m_bNewHighScore; }
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance mini game has started.
	/// </summary>
	/// <value><c>true</c> if this instance mini game started; otherwise, <c>false</c>.</value>
	public bool MiniGameStarted
	{
		get{ return m_bMiniGameStarted; }
	}

	/// <summary>
	/// Sets the mini game started.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetMiniGameStarted(bool b)
	{
		m_bMiniGameStarted = b;
	}

	/// <summary>
	/// Sets the play one shots.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetPlayOneShots(bool b)
	{
		m_bPlayOneShots = b;
		
		// notify audio manager to mute or unmute
		AudioManager.Instance.Mute = !m_bPlayOneShots;
	}

	/// <summary>
	/// Sets the time scale.
	/// </summary>
	/// <param name="scale">Scale.</param>
	public void SetTimeScale(float scale)
	{
		m_fTimeScale = scale;
	}
	
	/// <summary>
	/// Sets the total level time.
	/// </summary>
	/// <param name="time">Time.</param>
	public void SetTotalLevelTime(float time)
	{
		// Adds to the running total rather than replacing it; ResetLevel and StartLevel set it
		// back to the level's timer duration.
		m_fTotalLevelTime += time;
	}

	/// <summary>
	/// Gets the play one shots.
	/// </summary>
	/// <returns><c>true</c>, if play one shots was gotten, <c>false</c> otherwise.</returns>
	public bool GetPlayOneShots()
	{
		return m_bPlayOneShots;
	}

	/// <summary>
	/// Gets the current timer.
	/// </summary>
	/// <value>The current timer.</value>
	public float CurrentTimeLeft
	{
		get{ return m_fTimeLeft; }
	}

	/// <summary>
	/// Returns the lowest possible cost of any available upgrade
	/// </summary>
	public int LowestStoreCost()
	{
		// Start value, returned as is when nothing cheaper is found.
		int cost = 1000000;

		// check all pod upgrades
		for (int count = 0; count < m_PodUpgradeInfo.Length; ++count)
		{
			// Status -1 means not bought; LoadPrefs gives every pod except the first this default.
			if(m_PodUpgradeInfo[count].m_Status == -1)
			{
				if(m_PodUpgradeInfo[count].m_Cost < cost)
				{
					// A negative pod cost counts as 0.
					cost = (m_PodUpgradeInfo[count].m_Cost > 0)? m_PodUpgradeInfo[count].m_Cost: 0;
				}
			}
		}

		// check all powerups
		for (int count = 0; count < m_PowerupInfo.Length; ++count)
		{
			// Level 4 is treated as the top powerup level. The next price is m_Cost[m_Level + 1],
			// so a powerup at -1 (the reset value) is priced from m_Cost[0] and one at level 3
			// from m_Cost[4].
			if(m_PowerupInfo[count].m_Level != 4) // not yet max level
				if(m_PowerupInfo[count].m_Cost[m_PowerupInfo[count].m_Level + 1] < cost) // subsequent cost
				{
					cost = m_PowerupInfo[count].m_Cost[m_PowerupInfo[count].m_Level + 1];
				}
		}

		return cost;
	}

	/// <summary>
	/// Gets the name of the level.
	/// </summary>
	/// <value>The name of the level.</value>
	public string LevelName
	{
		get{ return m_LevelInfo[CurrentLevel].m_LevelName; }
	}

	/// <summary>
	/// Gets the status of the level.
	/// </summary>
	/// <returns>The level status.</returns>
	/// <param name="level">Level.</param>
	public LevelLockStatus GetLevelStatus(int level)
	{
		// avoid error
		if(0 <= level && level < m_LevelInfo.Length)
		{
			return m_LevelInfo[level].m_LockStatus;
		}
		
		// otherwise its definitely locked!
		return LevelLockStatus.eLocked;
	}

	/// <summary>
	/// Gets the item life span.
	/// </summary>
	/// <value>The item life span.</value>
	public float ItemLifeSpan
	{
		get{ return m_fItemLifeSpan; }
	}

	/// <summary>
	/// Gets the level initial items.
	/// </summary>
	/// <value>The level initial items.</value>
	public int LevelInitialItems
	{
		get{ return m_LevelInfo[CurrentLevel].m_InitialItems; }
	}

	/// <summary>
	/// Gets the resource path used to load single level assets.
	/// </summary>
	/// <value>The resource path.</value>
	public string ResourcePath
	{
		get{ return "Level/" + LevelName + "/"; }
	}

	/// <summary>
	/// Gets the resource path used to load assets that are used across all levels.
	/// </summary>
	/// <value>The across level resource path.</value>
	public string AcrossLevelResourcePath
	{
		get{ return "Level/AcrossLevel/"; }
	}

	/// <summary>
	/// Gets the background audio path.
	/// </summary>
	/// <value>The BGA udio path.</value>
	public string BGAudioPath
	{
		get{ return "Audio/" + m_LevelInfo[CurrentLevel].m_BGAudio; }
	}

	/// <summary>
	/// Unlocks the level.
	/// </summary>
	/// <returns><c>true</c>, if level was unlocked, <c>false</c> otherwise.</returns>
	/// <param name="level">Level.</param>
	public bool UnlockLevel(int level)
	{
		// avoid locked levels
		if(GetLevelStatus(level) == LevelLockStatus.eLocked)
		{
			// unlock
			m_LevelInfo[level].m_LockStatus = LevelLockStatus.eUnlocked;
			
			// save it
			SavePrefs();
			
			//Analytics
			var parameters = new Dictionary<string, string>();
			parameters.Add("Level", level.ToString());
			Analytics.logEvent("LevelUnlock", parameters);
		}
		
		// return status
		return (GetLevelStatus(level) == LevelLockStatus.eUnlocked);
	}
	
	/// <summary>
	/// Gets the best score of the specified level.
	/// </summary>
	/// <returns>The best score.</returns>
	/// <param name="level">Level.</param>
	public int GetBestScore(int level)
	{
		if(0 <= level && level < m_LevelInfo.Length)
		{
			return Mathf.RoundToInt(m_LevelInfo[level].m_BestScore);
		}
		
		return 0;
	}
	
	/// <summary>
	/// Gets the overall best score.
	/// </summary>
	/// <returns>The overall best score.</returns>
	public int GetOverallBestScore()
	{
		float score = 0;
		foreach(LevelInfo info in m_LevelInfo)
		{
			score += info.m_BestScore;
		}
		
		return Mathf.RoundToInt(score);
	}
	
	/// <summary>
	/// Gets the mini game best score.
	/// </summary>
	/// <returns>The mini game best score.</returns>
	public int GetMiniGameBestScore()
	{
		return m_iMiniGameBestScore;
	}
	
	/// <summary>
	/// Adds to coins.
	/// </summary>
	/// <param name="coins">Coins.</param>
	public void AddToCoins(int coins)
	{
		CurrentCoins += coins;
		
		// icon in tab and store must update
		Messenger.Broadcast("UpdateCoins");
	}
	
	/// <summary>
	/// Subs from coins.
	/// </summary>
	/// <returns><c>true</c>, if from coins was subbed, <c>false</c> otherwise.</returns>
	/// <param name="coins">Coins.</param>
	public bool SubFromCoins(int coins)
	{
		// error checking
		if(CurrentCoins >= coins)
		{
			CurrentCoins -= coins;
			
			// icon in tab and store must update
			Messenger.Broadcast("UpdateCoins");
			
			return true;
		}
		else
		{
			// Not enough coins: nothing is deducted and no update is broadcast.
			return false;
		}
	}
	
	/// <summary>
	/// Adds to amulets.
	/// </summary>
	/// <param name="amulets">Amulets.</param>
	public int AddToAmulets(int amulets)
	{
		CurrentAmulets += amulets;
		// The lifetime total only grows: SubFromAmulets lowers the current count but never this
		// one.
		m_iTotalAmulets += amulets;

		// notify dig game
		Messenger.Broadcast("UpdateAmulets");
		
		return CurrentAmulets;
	}

	/// <summary>
	/// Subs from amulets.
	/// </summary>
	/// <returns><c>true</c>, if from amulets was subbed, <c>false</c> otherwise.</returns>
	/// <param name="amulets">Amulets.</param>
	public bool SubFromAmulets(int amulets)
	{
		// error checking
		if(CurrentAmulets >= amulets)
		{
			CurrentAmulets -= amulets;

			// notify dig game
			Messenger.Broadcast("UpdateAmulets");
			return true;
		}
		else
		{
			// Not enough amulets: nothing is deducted and no update is broadcast.
			return false;
		}
	}

	/// <summary>
	/// Sets the (item) life span.
	/// </summary>
	/// <param name="life">Life.</param>
	public void SetItemLifeSpan(float life)
	{
		m_fItemLifeSpan = life;
	}

	/// <summary>
	/// Adds to the total items.
	/// </summary>
	/// <param name="items">Items.</param>
	public void AddToTotalItems(int items)
	{
		m_iTotalItems += items;
	}

	/// <summary>
	/// Adds to level items.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="e">Items.</param>
	public void AddToLevelItems(int level, int e)
	{
		// error checking
		if(0 <= level && level < 5)
		{			
			// Counts go both to the lifetime total that is saved and to the per-run count that
			// ResetLevel clears.
			m_iTotalLevelItems[level] += e;
			m_iLevelItems[level] += e;
		}
	}

	/// <summary>
	/// Adds to the mini games items.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="e">Items.</param>
	public void AddToMiniGameItems(int type, int e)
	{
		// error checking
		if(0 <= type && type < 5)
		{
			m_iMiniGameItemsByType[type] += e;		
		}
	}

	/// <summary>
	/// Increases the matches.
	/// </summary>
	/// <param name="m">M.</param>
	public void SetMatches(int m)
	{
		// Matches are added, to both the lifetime and the current-level counts.
		m_iTotalMatches += m;
		m_iCurrentLevelMatches += m;
	}

	/// <summary>
	/// Adds to level item matches.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="m">M.</param>
	public void AddToLevelItemMatches(int level, int m)
	{
		// error checking
		if(0 <= level && level < 5)
		{			
			m_iTotalLevelItemMatches[level] += m;
			m_iLevelItemMatches[level] += m;
		}
	}
	
	/// <summary>
	/// Sets the hidden items.
	/// </summary>
	/// <param name="h">Hidden items.</param>
	public void SetHiddenItems(int h)
	{
		// Adds, like SetMatches, to both the lifetime and the current-level counts.
		m_iTotalHiddenItems += h;
		m_iCurrentLevelHiddenItems += h;
	}
	
	/// <summary>
	/// Gets the more apps UR.
	/// </summary>
	/// <value>The more apps URL.</value>
	public string MoreAppsURL
	{
		// The link arrays are read by position: 0 more apps, 1 rate this app, 2 soundtrack. The
		// Amazon list is used when StoreManager reports the Amazon market.
		get{ return StoreManager.Instance.UseAmazonMarket? m_AmazonLinkURLs[0]: m_AndroidLinkURLs[0]; }
	}
	
	/// <summary>
	/// Gets the rate this app UR.
	/// </summary>
	/// <value>The rate this app URL.</value>
	public string RateThisAppURL
	{
		get{ return StoreManager.Instance.UseAmazonMarket? m_AmazonLinkURLs[1]: m_AndroidLinkURLs[1]; }
	}
	
	/// <summary>
	/// Gets the download soundtrack UR.
	/// </summary>
	/// <value>The download soundtrack URL.</value>
	public string DownloadSoundtrackURL
	{
		get{ return StoreManager.Instance.UseAmazonMarket? m_AmazonLinkURLs[2]: m_AndroidLinkURLs[2]; }
	}
	
	/// <summary>
	/// Applies the current coins level items at the start of store.
	/// </summary>
	public void CurrentToOriginal()
	{
		// This writes the snapshot back over the live coins, the current level's best score and
		// the per-level item totals; coins go through StoreManager.
		CurrentCoins = m_iOriginalCoins;
		// Only the current level's entry is restored, matching the single entry OriginalToCurrent
		// stores.
		m_LevelInfo[CurrentLevel].m_BestScore = m_iOriginalBestScore[CurrentLevel];
		
		for(int i = 0; i < m_iOriginalLevelItems.Length; i++)
		{
			m_iTotalLevelItems[i] = m_iOriginalLevelItems[i];
		}
	}
	
	/// <summary>
	/// Applies the original coins level items only at the end of the store.
	/// </summary>
	public void OriginalToCurrent()
	{
		// This copies live values into the snapshot. The best score is kept rounded: 1234.6 is
		// stored as 1235.
		m_iOriginalCoins = CurrentCoins;
		m_iOriginalBestScore[CurrentLevel] = GetBestScore(CurrentLevel);
		
		for(int i = 0; i < m_iOriginalLevelItems.Length; i++)
		{
			m_iOriginalLevelItems[i] = m_iTotalLevelItems[i];
		}
	}

	/* *********************************** GAMEPLAY STUFF *********************************** */

	/// <summary>
	/// reset all gameplay stats
	/// </summary>
	public void ResetLevel() 
	{
		m_iCurrentLevelItems = 0; //reset level items
		for(int i = 0; i < 5; i++)
		{
			m_iLevelItems[i] = 0;
			m_iLevelItemMatches[i] = 0;
			m_iMiniGameItemsByType[i] = 0;
		}

		m_iCurrentLevelMatches = 0; // reset item matches
		m_iCurrentLevelHiddenItems = 0; // reset hidden items

		m_iMiniGameItems = 0; // reset mini game items
		m_iMiniGameScore = 0; // reset mini game score

		m_fLevelPoints = 0; // reset level points

		m_iLevelMiniGamePoints = 0; // reset level mini game points

		m_fTimeLeft = m_LevelInfo[CurrentLevel].m_TimerDuration; // reset timer

		m_bLevelStarted = false; // set flag for start level to false
		
		m_bNewHighScore = false;

		m_iMultiplier 			= m_LevelInfo[CurrentLevel].m_BaseMultiplier; // reset multiplier
		m_iMultiplierThresholdCount = 1;
		
		// Total level time restarts at the level's timer duration, not at 0.
		m_fTotalLevelTime = m_LevelInfo[CurrentLevel].m_TimerDuration; // reset total level time
	
		// reset multiplier threshold
		m_LevelInfo[CurrentLevel].m_MultiplierThreshold = 4;
		// With the threshold just set to 4, a count of 0 never passes it, so the multiplier stays
		// at the level's base value here.
		CheckMultiplier(0);
		
		// broadcast message for every object to know
		Messenger.Broadcast("ResetLevel");
	}

	/// <summary>
	/// Loads the level.
	/// </summary>
	/// <returns><c>true</c>, if level was loaded, <c>false</c> otherwise.</returns>
	public bool LoadLevel(int level)
	{
		CurrentLevel = level;
		
		// The CurrentLevel setter turns an out-of-range value into 0, so reading it back is how a
		// rejected level is detected; a rejected call still leaves level 0 selected.
		if(CurrentLevel == level)
		{
			// broadcast message for other scripts to know
			Messenger.Broadcast("LoadLevel");
			Messenger.Broadcast("TurnOnParticles");
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// start the level for the first time
	/// </summary>
	public void StartLevel() 
	{
		m_fTimeLeft = m_LevelInfo[CurrentLevel].m_TimerDuration; // reset timer
		m_bLevelStarted = true; // set flag for start level
		m_bLevelPaused = false;
		
		// current values should become who they should be for the level about to start
		OriginalToCurrent();
		
		m_fTotalLevelTime = m_LevelInfo[CurrentLevel].m_TimerDuration; // reset timer
		
		// allow char to take input
		InputManager.m_Singleton.EnableInput(true);

		// broadcast message for every object to know
		Messenger.Broadcast("StartLevel");
	}
	
	/// <summary>
	/// restart the level again
	/// </summary>
	public void RestartLevel() 
	{
		// ResetLevel clears m_bLevelStarted, so the started flag must be set after it. Unlike
		// StartLevel, no snapshot is taken here, so the one from the last StartLevel stays in
		// place.
		ResetLevel();
		m_fTimeLeft = m_LevelInfo[CurrentLevel].m_TimerDuration; // reset timer
		m_bLevelStarted = true; // set flag for start level
		m_bLevelPaused = false;
		
		// allow char to take input
		InputManager.m_Singleton.EnableInput(true);

		// broadcast message for every object to know
		Messenger.Broadcast("StartLevel");
	}
	
	/// <summary>
	/// pause the level
	/// </summary>
	public void PauseLevel() 
	{		
		m_bLevelPaused = true;
		
		// dont allow char to take input
		InputManager.m_Singleton.EnableInput(false);
	}
	
	/// <summary>
	/// resume the level
	/// </summary>
	public void ResumeLevel() 
	{
		m_bLevelPaused = false;
		
		// allow char to take input
		InputManager.m_Singleton.EnableInput(true);
	}
	
	/// <summary>
	/// end the level
	/// </summary>
	public void EndLevel() 
	{			
		// Clearing this stops the countdown in Update, so EndLevel is not called again on the
		// following frames.
		m_bLevelStarted = false;
		
		// is the new score better
		if(m_fLevelPoints > m_LevelInfo[CurrentLevel].m_BestScore)
		{
			m_bNewHighScore = true;
			m_LevelInfo[CurrentLevel].m_BestScore = m_fLevelPoints;
		}
		
		if(m_iMiniGameScore > m_iMiniGameBestScore)
		{
			m_iMiniGameBestScore = m_iMiniGameScore;
		}
		
		// store value in prefs
		SavePrefs();

		// show/hide controller in MC
		Messenger<bool>.Broadcast("ToggleBGTouch", true);

		// if last level, go to MGI
		if((CurrentLevel + 1) >= m_LevelInfo.Length)
		{
			Messenger.Broadcast("EndOfGame");
			Analytics.logEvent("EndOfGame");
		}
		else
		{
			PauseLevel();

			// broadcast message for every object to know
			Messenger.Broadcast("EndOfLevel");

			//Analytics
			string eventName = "EndOfLevel";
			var parameters = new Dictionary<string, string>();
			parameters.Add("Level", CurrentLevel.ToString());
			Analytics.logEvent(eventName, parameters);
		}
	}

	/* *********************************** ITEM COLLECTION *********************************** */
	/// <summary>
	/// collected items so far
	/// </summary>
	/// <param name="items">Items.</param>
	public int IncreaseLevelItems(int items) 
	{
		m_iCurrentLevelItems += items;
		
		// broadcast message for every object to know
		Messenger.Broadcast("ItemCollected");
		
		return m_iCurrentLevelItems;
	}

	/// <summary>
	/// collected points so far
	/// </summary>
	/// <returns>The level points.</returns>
	/// <param name="points">Points.</param>
	public float IncreaseLevelPoints(float points) 
	{
		// Points are scaled before they are stored, and the scaled amount is returned: 10 points
		// at a multiplier of 3 add and return 30.
		points *= m_iMultiplier;
		m_fLevelPoints += points;
		return points;
	}
	
	/// <summary>
	/// collected fuel boosts so far
	/// </summary>
	/// <returns>The fuel boosts.</returns>
	/// <param name="boosts">Fuel boosts.</param>
	public int IncreaseFuelBoosts(int boosts) 
	{
		m_iTotalFuelBoosts += boosts;
		return m_iTotalFuelBoosts;
	}

	/// <summary>
	/// collected quests so far
	/// </summary>
	/// <returns>The quests.</returns>
	/// <param name="quests">Quests.</param>
	public int IncreaseQuests(int quests) 
	{
		m_iTotalQuests += quests;
		return m_iTotalQuests;
	}
	
	/// <summary>
	/// Adds to the points only. Not levelpoints (avoids multiplier and score for special collected items)
	/// </summary>
	/// <returns>The level points only.</returns>
	/// <param name="points">Points.</param>
	public float AddToLevelPointsOnly(float points)
	{
		// No multiplier here: 10 points add exactly 10.
		m_fLevelPoints += points;
		return points;
	}

	/// <summary>
	/// check the number of collected items so we could increase it if applicable
	/// </summary>
	/// <param name="multiplierCount">Multiplier count.</param>
	public void CheckMultiplier(int multiplierCount) 
	{
		// pick level and its scriptable object
		int level = CurrentLevel;

		// if the collected items thus far is greater than the threshold, we can increase the multiplier
		if(multiplierCount >= m_LevelInfo[level].m_MultiplierThreshold) 
		{
			m_iMultiplier++;
			// increase threshold count for next threshold determination
			m_iMultiplierThresholdCount++;
			// to allow time for gem to accumulate for the next threshold
			m_LevelInfo[level].m_MultiplierThreshold = (m_iMultiplierThresholdCount + 1) * (m_iMultiplierThresholdCount + 1); 
			
			// broadcast message for other objects to know
			Messenger<float>.Broadcast("NewMultiplier", CurrentMultiplier);
			Messenger.Broadcast("UpdateBag");
		}
	}

	/// <summary>
	/// increase time
	/// </summary>
	/// <returns>The timer.</returns>
	/// <param name="time">Time.</param>
	public float IncreaseTimer(float time) 
	{
		// dont add time when the level is not running
		if(IsLevelRunning)
		{
			// Time is only added while the level is started and not paused; otherwise nothing
			// changes and 0 is returned.
			m_fTimeLeft += time;
			return time;
		}
		
		return 0;
	}

	/// <summary>
	/// adjust the pod values upon the purchase of powerups especially the pack powerup that does not affect the values directly
	/// fuel and earth powerups affect the respective meters, thus dont need adjustment
	/// </summary>
	/// <param name="powerupIndex">Powerup index.</param>
	public void UpdatePowerups(int powerupIndex) 
	{
		switch(powerupIndex) 
		{
		// fuel
		case 0: 
			break;
			
		// earth
		case 1: 
			break;

		// pack
		case 2: break;

		// speed
		case 3: break;

		// shield
		case 4: break;
		}
	}
	
	/* *********************************** SHIP *********************************** */
	/// <summary>
	/// Sets the ship.
	/// </summary>
	/// <param name="back">Back.</param>
	/// <param name="front">Front.</param>
	public void SetShip(Texture back, Texture front)
	{
		m_tShipBack = back;
		m_tShipFront = front;
	}
	
	/// <summary>
	/// Gets the get ship back.
	/// </summary>
	/// <value>The get ship back.</value>
	public Texture GetShipBack
	{
		get{ return m_tShipBack; }
	}
	
	/// <summary>
	/// Gets the get ship front.
	/// </summary>
	/// <value>The get ship front.</value>
	public Texture GetShipFront
	{
		get{ return m_tShipFront; }
	}
	
	
	/* ************************************* APP AND INPUT EVENTS ************************************ */

	void Update () 
	{
		if(IsLevelRunning)
		{
			// decrement timer
			m_fTimeLeft -= (m_fTimeScale * Time.deltaTime);

			if(m_fTimeLeft <= 0)
			{
				// Clamped so the remaining time never reads below zero once the level ends.
				m_fTimeLeft = 0;
				EndLevel();
			}
		}
	}
	
	void Start()
	{
		// analytics
		Analytics.logEvent("LaunchApp");

		LeaderboardManager.Instance.LoginToLeaderboards();
		// The offer wall login flag is true only when not on the Amazon market.
		OfferWall.Instance.LoginToOfferWall(!StoreManager.Instance.UseAmazonMarket);
	}
	
	void OfferWallInitialized()
	{
		Analytics.logEvent("OfferWallInitialized");
		OfferWall.Instance.showFeaturedOffer();
	}
	
	public void CheckLevelAchievements()
	{
		// Level points are added to the universal score on every call, so this must run once per
		// finished level or the points count twice.
		m_fUniversalScore += m_fLevelPoints;
		// level scores
		if(m_fLevelPoints >= m_LevelInfo[CurrentLevel].m_BestScore)
		{
			m_bNewHighScore = true;
			m_LevelInfo[CurrentLevel].m_BestScore = m_fLevelPoints;
			
			SavePrefs();
			LeaderboardManager.Instance.PostScore(m_LevelInfo[CurrentLevel].m_LevelName, Mathf.RoundToInt(m_LevelInfo[CurrentLevel].m_BestScore));
		}

		// The overall score is the sum of the per-level best scores, so it only grows when some
		// level's best grows.
		int overallBestScore = GetOverallBestScore();
		LeaderboardManager.Instance.PostScore("TotalScore", overallBestScore);
		// level items
		if(CurrentLevelItems >= 10)
		{
			LeaderboardManager.Instance.PostAchievement("Breakfast", 100);
		}
		if(CurrentLevelItems >= 50)
		{
			LeaderboardManager.Instance.PostAchievement("Lunch", 100);
		}
		if(CurrentLevelItems >= 150)
		{
			LeaderboardManager.Instance.PostAchievement("Dinner", 100);
		}
		// overall best score
		if(overallBestScore >= 9000)
		{
			LeaderboardManager.Instance.PostAchievement("It's Over 9000!", 100);
		}
		if(overallBestScore >= 100000)
		{
			LeaderboardManager.Instance.PostAchievement("Played This Before", 100);
		}
		if(overallBestScore >= 1000000)
		{
			LeaderboardManager.Instance.PostAchievement("Check the Leaderboards", 100);
		}
		// level points
		if(m_fLevelPoints >= 2500)
		{
			LeaderboardManager.Instance.PostAchievement("A Good Start", 100);
		}
		if(m_fLevelPoints >= 25000)
		{
			LeaderboardManager.Instance.PostAchievement("Now You're Talking", 100);
		}
		if(m_fLevelPoints >= 100000)
		{
			LeaderboardManager.Instance.PostAchievement("A Quest to Remember", 100);
		}
		// total items
		if(m_iTotalItems >= 1000)
		{
			LeaderboardManager.Instance.PostAchievement("Gem Hound", 100);
		}
		if(m_iTotalItems >= 15000)
		{
			LeaderboardManager.Instance.PostAchievement("Gemologist", 100);
		}
		if(m_iTotalItems >= 100000)
		{
			LeaderboardManager.Instance.PostAchievement("Gem Quest King", 100);
		}
		// amulets
		if(m_iTotalAmulets >= 1000)
		{
			LeaderboardManager.Instance.PostAchievement("Amulets are my Specialty", 100);
		}
		// quest time
		if(m_fTotalLevelTime >= 180)
		{
			LeaderboardManager.Instance.PostAchievement("Marathon Man", 100);
		}
		// no pts
		if(m_fLevelPoints == 0)
		{
			LeaderboardManager.Instance.PostAchievement("Lethargic", 100);
		}
		// quests
		if(m_iTotalQuests >= 100)
		{
			LeaderboardManager.Instance.PostAchievement("Quest for Quests", 100);
		}
		// total purchase
		bool hasUpgrades = true;

		// check all powerups
		foreach(PowerupInfo info in m_PowerupInfo)
		{
			// Maxed means the level has reached the last index of m_Value; with five entries that
			// is level 4.
			hasUpgrades = hasUpgrades && info.m_Level >= (info.m_Value.Length - 1);
		}

		// check all pod
		foreach(PodUpgradeInfo info in m_PodUpgradeInfo)
		{
			// Any status from 0 up counts as bought; -1 does not.
			hasUpgrades = hasUpgrades && info.m_Status >= 0;
		}
		if(hasUpgrades)
		{
			LeaderboardManager.Instance.PostAchievement("Having it All", 100);
		}
		// fuel boosts
		if(m_iTotalFuelBoosts >= 25)
		{
			LeaderboardManager.Instance.PostAchievement("Fuel Hungry", 100);
		}
		// matches
		if(m_iTotalMatches >= 100)
		{
			LeaderboardManager.Instance.PostAchievement("Matchmaker", 100);
		}
		// hidden items
		if(m_iTotalHiddenItems >= 500)
		{
			LeaderboardManager.Instance.PostAchievement("Gem Detective", 100);
		}
	}
	
	public void BuyX2GemsNonConsumable() 
	{
		Analytics.logEvent("BuyingFeatureUnlock");
		StoreManager.Instance.BuyNonConsumable(0);
	}
	public void BuyGemsConsumable(int pack) 
	{
		string eventName = "BuyingConsumable";
		var parameters = new Dictionary<string, string>();
		parameters.Add("Type", "Gems");
		parameters.Add("Package", pack.ToString());
		Analytics.logEvent(eventName, parameters);
		StoreManager.Instance.BuyConsumable(0, pack);
	}
	public void BuyAmuletsConsumable(int pack) 
	{
		string eventName = "BuyingConsumable";
		var parameters = new Dictionary<string, string>();
		parameters.Add("Type", "Amulets");
		parameters.Add("Package", pack.ToString());
		Analytics.logEvent(eventName, parameters);
		StoreManager.Instance.BuyConsumable(1, pack);
	}

	private void UpdateConsumable(string featureId)
	{
		// objects using functions from icons and buttons
		Messenger.Broadcast("UpdateCoins");
	}
	
	private void UpdateNonConsumable(string featureId)
	{
	}
	
	private void PurchaseSucceeded(string item)
	{

	}
	
	private void RedeemGameBalance(string id, string amount)
	{
		// this is the game balance to update with the amount from the offer wall
		int i = int.Parse(amount);
		
		if(i > 0)
		{
			AddToCoins(i);
		}
	}
	
	/// <summary>
	/// Invoke finds the method by its name string, so renaming ShowOfferWall breaks this without a
	/// compile error. The half-second delay runs on scaled game time.
	/// </summary>
	public void GetFreeTokens()
	{
		// avoid animation half's of game bject sctive over as shown in conole when running via debug and not very good
		// soo we wait
		Invoke("ShowOfferWall", 0.5f);
	}

	void ShowOfferWall()
	{
		Analytics.logEvent("ShowOfferWall");
		OfferWall.Instance.showOfferWall();
	}
	
	void OnEnable()
	{
		// Each listener here has a matching RemoveListener in OnDisable with the same signature,
		// so a disabled manager is no longer called; keep both lists in step.
		Messenger<string>.AddListener("UpdateConsumable", UpdateConsumable);
		Messenger<string>.AddListener("UpdateNonConsumable", UpdateNonConsumable);
		Messenger.AddListener("OfferWallInitialized", OfferWallInitialized);
		Messenger<string>.AddListener("PurchaseSucceeded", PurchaseSucceeded);
		Messenger<string, string>.AddListener("RedeemGameBalance", RedeemGameBalance);
		Messenger.AddListener("PauseLevel", PauseLevel);
		Messenger.AddListener("ResumeLevel", ResumeLevel);
	}
	
	void OnDisable()
	{
		Messenger<string>.RemoveListener("UpdateConsumable", UpdateConsumable);
		Messenger<string>.RemoveListener("UpdateNonConsumable", UpdateNonConsumable);
		Messenger.RemoveListener("OfferWallInitialized", OfferWallInitialized);
		Messenger<string>.RemoveListener("PurchaseSucceeded", PurchaseSucceeded);
		Messenger<string, string>.RemoveListener("RedeemGameBalance", RedeemGameBalance);
		Messenger.RemoveListener("PauseLevel", PauseLevel);
		Messenger.RemoveListener("ResumeLevel", ResumeLevel);
	}
	
	// on application is quitting
	public void OnApplicationQuit() 
	{
		// Prefs are saved on quit and on every pause call, so progress is stored before the app is
		// closed or sent to the background.
		SavePrefs();
    }
	
	public void OnApplicationPause()
	{
		SavePrefs();
	}
}
