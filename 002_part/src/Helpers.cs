/*
 * Static access point for scene objects and small shared utilities. Each manager property finds
 * its object by tag on first use and caches it; Unity's null check also treats a destroyed object
 * as null, so a reloaded scene triggers a new lookup. Several properties share one tagged object
 * and read different components or its transform from it. The remaining methods build animation
 * state names from facing directions, format numbers and inspect the player's chest slots.
 */
using UnityEngine;

public static class Helpers
{
    public const string redColor = "#FF0000";
    public const string highlightColor = "#30882B";

    /// <summary>
    /// If no object carries the tag, FindGameObjectWithTag returns null and the chained
    /// GetComponent throws; if the object lacks the component, the property returns null and
    /// repeats the lookup on every access.
    /// </summary>
    public static GameManager gameManager
    {
        get
        {
            if (_gameManager == null)
                _gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
            return _gameManager;
        }
    }
    static GameManager _gameManager;

    /// <summary>
    /// Uses the same "GameController" object as gameManager, reading a different component.
    /// </summary>
    public static QuitGame quitManager
    {
        get
        {
            if (_quitManager == null)
                _quitManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<QuitGame>();
            return _quitManager;
        }
    }
    static QuitGame _quitManager;

    public static ConfigManager configManager
    {
        get
        {
            if (_configManager == null)
                _configManager = GameObject.FindGameObjectWithTag("ConfigManager").GetComponent<ConfigManager>();
            return _configManager;
        }
    }
    static ConfigManager _configManager;

    public static Fader fader
    {
        get
        {
            if (_fader == null)
                _fader = GameObject.FindGameObjectWithTag("Fader").GetComponent<Fader>();
            return _fader;
        }
    }
    static Fader _fader;

    public static Player player
    {
        get
        {
            if (_player == null)
                _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
            return _player;
        }
    }
    static Player _player;

    public static Transform enemies
    {
        get
        {
            if (_enemies == null)
                _enemies = GameObject.FindGameObjectWithTag("Enemies").transform;
            return _enemies;
        }
    }
    static Transform _enemies;

    public static TouchManager touchManager
    {
        get
        {
            if (_touchManager == null)
                _touchManager = GameObject.FindGameObjectWithTag("TouchManager").GetComponent<TouchManager>();
            return _touchManager;
        }
    }
    static TouchManager _touchManager;

    public static TrapRoomsManager trapRoomsManager
    {
        get
        {
            // The "Traps" object supplies both this component and the traps transform below.
            if (_trapRoomsManager == null)
                _trapRoomsManager = GameObject.FindGameObjectWithTag("Traps").GetComponent<TrapRoomsManager>();
            return _trapRoomsManager;
        }
    }
    static TrapRoomsManager _trapRoomsManager;

    public static SpecialEncounters specialEncounterManager
    {
        get
        {
            // The "SpecialEncounters" object serves three properties: this manager, questManager's
            // Quests component and the specialEncounters transform.
            if (_specialEncounterManager == null)
                _specialEncounterManager = GameObject.FindGameObjectWithTag("SpecialEncounters").GetComponent<SpecialEncounters>();
            return _specialEncounterManager;
        }
    }
    static SpecialEncounters _specialEncounterManager;

    public static Quests questManager
    {
        get
        {
            if (_questManager == null)
                _questManager = GameObject.FindGameObjectWithTag("SpecialEncounters").GetComponent<Quests>();
            return _questManager;
        }
    }
    static Quests _questManager;

    public static VisitedRooms visitedRooms
    {
        get
        {
            if (_visitedRooms == null)
                _visitedRooms = GameObject.FindGameObjectWithTag("VisitedRooms").GetComponent<VisitedRooms>();
            return _visitedRooms;
        }
    }
    static VisitedRooms _visitedRooms;

    public static VisitedRoomDetail visitedRoomDetail
    {
        get
        {
            if (_visitedRoomDetail == null)
                _visitedRoomDetail = GameObject.FindGameObjectWithTag("VisitedRoomDetail").GetComponent<VisitedRoomDetail>();
            return _visitedRoomDetail;
        }
    }
    static VisitedRoomDetail _visitedRoomDetail;
    
    public static Rewards rewards
    {
        get
        {
            if (_rewards == null)
                _rewards = GameObject.FindGameObjectWithTag("Rewards").GetComponent<Rewards>();
            return _rewards;
        }
    }
    static Rewards _rewards;

    public static Shop shop
    {
        get
        {
            if (_shop == null)
                _shop = GameObject.FindGameObjectWithTag("Shop").GetComponent<Shop>();
            return _shop;
        }
    }
    static Shop _shop;

    public static InfoMessage infoMessage
    {
        get
        {
            if (_infoMessage == null)
                _infoMessage = GameObject.FindGameObjectWithTag("InfoMessage").GetComponent<InfoMessage>();
            return _infoMessage;
        }
    }
    static InfoMessage _infoMessage;

    public static Transform traps
    {
        get
        {
            if (_traps == null)
                _traps = GameObject.FindGameObjectWithTag("Traps").transform;
            return _traps;
        }
    }
    static Transform _traps;

    public static Transform specialEncounters
    {
        get
        {
            if (_specialEncounters == null)
                _specialEncounters = GameObject.FindGameObjectWithTag("SpecialEncounters").transform;
            return _specialEncounters;
        }
    }
    static Transform _specialEncounters;

    /// <summary>
    /// Shares the "ConfigManager" object with configManager.
    /// </summary>
    public static Definitions definitions
    {
        get
        {
            if (_definitions == null)
                _definitions = GameObject.FindGameObjectWithTag("ConfigManager").gameObject.GetComponent<Definitions>();
            return _definitions;
        }
    }
    static Definitions _definitions;

    public static AudioManager audioManager
    {
        get
        {
            if (_audioManager == null)
                _audioManager = GameObject.FindGameObjectWithTag("AudioManager").gameObject.GetComponent<AudioManager>();
            return _audioManager;
        }
    }
    static AudioManager _audioManager;

    public static ChestsManager chestsManager
    {
        get
        {
            if (_chestsManager == null)
                _chestsManager = GameObject.FindGameObjectWithTag("Chests").gameObject.GetComponent<ChestsManager>();
            return _chestsManager;
        }
    }
    static ChestsManager _chestsManager;

    public static RateMeManager rateMeManager
    {
        get
        {
            if (_rateMeManager == null)
                _rateMeManager = GameObject.FindGameObjectWithTag("RateMe").gameObject.GetComponent<RateMeManager>();
            return _rateMeManager;
        }
    }
    static RateMeManager _rateMeManager;



    /// <summary>
    /// Picks the axis with the larger difference: (3,-1) is Right, (1,-3) is Down, (-3,2) is Left
    /// and (1,3) is Up. Equal absolute differences such as (2,2), and identical points, fall
    /// through to Up.
    /// </summary>
    public static FacingDirections GetFacingDirection(Vector2 orig, Vector2 target)
    {
        FacingDirections retVal = FacingDirections.Up;
        float diffX = target.x - orig.x;
        float diffY = target.y - orig.y;
        if ((diffX > 0) && (Mathf.Abs(diffX) > Mathf.Abs(diffY)))
        {
            retVal = FacingDirections.Right;
        }
        else if ((diffY < 0) && (Mathf.Abs(diffX) < Mathf.Abs(diffY)))
        {
            retVal = FacingDirections.Down;
        }
        else if ((diffX < 0) && (Mathf.Abs(diffX) > Mathf.Abs(diffY)))
        {
            retVal = FacingDirections.Left;
        }

        return retVal; // default up
    }

    /// <summary>
    /// Up and any value not listed map to "Up".
    /// </summary>
    public static string FacingDirectionStr(FacingDirections fd)
    {
        string retVal = "Up"; // default up
        switch (fd)
        {
            case FacingDirections.Down:
                retVal = "Down";
                break;
            case FacingDirections.Left:
                retVal = "Left";
                break;
            case FacingDirections.Right:
                retVal = "Right";
                break;
        }

        return retVal;
    }

    public static void PlayAnim(GameObject go, string animType, FacingDirections facingDir)
    {
        // State names are the type alone when facing Up and the type plus a space and the
        // direction otherwise, so "Walk" facing Left plays "Walk Left"; IsAnimPlaying builds the
        // same names.
        string animName = animType;
        if (facingDir != FacingDirections.Up)
            animName += " " + Helpers.FacingDirectionStr(facingDir);
        // Every Animator on the object and its children receives the state; Play is skipped for
        // one whose layer-0 transition info already matches the name.
        Animator[] animators = go.transform.GetComponentsInChildren<Animator>();
        foreach (Animator anim in animators)
        {
            AnimatorTransitionInfo x = anim.GetAnimatorTransitionInfo(0);
            if (!x.IsName(animName))
                anim.Play(animName);
        }
    }

    public static bool IsAnimPlaying(Animator animator, string animType, FacingDirections facingDir)
    {
        bool retVal = false;
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(facingDir == FacingDirections.Up ? animType : animType + " " + Helpers.FacingDirectionStr(facingDir)))
        {
            // normalizedTime counts completed cycles plus progress, so this is true only during
            // the first pass of the state; a looping state reads false after its first loop.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                retVal = true;
        }
        return retVal;
    }

    public static string NumberToString(int number)
    {
        // The "n0" format inserts the current culture's group separators, so 1234567 becomes
        // "1,234,567" under an English culture.
        string retVal = number.ToString("n0");
        if (retVal == "00")
            retVal = "0";
        return retVal;
    }

    public static string NumberToString(float number, int decimals)
    {
        // Same formatting with the given number of decimals: 1234.567 with 2 decimals becomes
        // "1,234.57" under an English culture.
        string retVal = number.ToString("n" + decimals.ToString());
        if (retVal == "00")
            retVal = "0";
        return retVal;
    }

    public static void PlayParticleSystem(ParticleSystem ps)
    {
        // Inactive particle systems are left alone; active ones are started and have emission
        // turned on.
        if (ps.gameObject.activeInHierarchy)
        {
            ps.Play();
            ParticleSystem.EmissionModule em = ps.emission;
            em.enabled = true;
        }
    }

    public static int FindEmptyChestSlots()
    {
        // Returns the index of the first slot holding ChestType.unspecified, or -1 when every slot
        // is taken.
        int retVal = -1;
        for (int i = 0; i < Globals.playerStats.unopenedChests.Length; i++)
        {
            if (Globals.playerStats.unopenedChests[i] == (int)ChestType.unspecified)
            {
                retVal = i;
                break;
            }
        }
        return retVal;
    }

    public static int NumberOfUnopenedChests()
    {
        // Counts slots not holding ChestType.unspecified, the complement of the free slots.
        int retVal = 0;
        for (int i = 0; i < Globals.playerStats.unopenedChests.Length; i++)
        {
            if (Globals.playerStats.unopenedChests[i] != (int)ChestType.unspecified)
            {
                retVal++;
            }
        }
        return retVal;
    }

    public static RewardType ConvertPurchasetype(GoodsForPurchase _purchaseType)
    {
        switch(_purchaseType)
        {
            case GoodsForPurchase.chest:
                return RewardType.chest;
            case GoodsForPurchase.gems:
                return RewardType.gems;
            case GoodsForPurchase.gold:
                return RewardType.gold;
            case GoodsForPurchase.power:
                return RewardType.power;
        }
        // Purchase types not in the switch map to RewardType.none.
        return RewardType.none;
    }
}
