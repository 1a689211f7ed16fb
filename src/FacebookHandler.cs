/*
 * Builds and shows a combined high-score leaderboard that mixes the local player, Facebook friends
 * who use the app, Google Play Games friend and global scores, and NPC rows from a data sheet. It
 * also handles Facebook login, the one-time connect reward and the invite dialog. RunGetScores
 * assembles a fresh list in a fixed order: the player's own entry, Facebook friends, social
 * platform leaderboards, DynamoDB scores for Facebook friends, then NPCs. It then sorts, prunes
 * and stores that list in FriendList with a timestamp. UpdateLeaderboardUI reuses the list for
 * twenty minutes and otherwise starts a reload, which ends by rendering again. The player's
 * Facebook score is written to a DynamoDB table keyed by Facebook ID, and friends' scores are read
 * back from it in batches of fifty.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Amazon;
using UnityEngine.UI;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.CognitoIdentity;
using SmartLocalization;
using CloudOnce;
using GameAnalyticsSDK;
using GooglePlayGames;
using Facebook.Unity;
using _WildCity.PowerUp;
using _WildCity.Map;
using Google2u;
using MiveRix;

public class FacebookHandler : MiveRix.Singleton<FacebookHandler> {

	#region Variables

	/// <summary>
	/// Raised at the end of every list render, including renders that find no leaderboard panel.
	/// </summary>
	public static event Action OnScoresReceived;

	public enum LeaderboardFilter {
		Friends,
		Global
	};

	[SerializeField] GameObject _leaderboardPanel;
	[SerializeField] GameObject  _user;
	[SerializeField] Sprite _userAvatar;
    [SerializeField] Button _facebookBenefitsLoginButton;
    [SerializeField] GameObject[] _facebookLoginButtons;
    [SerializeField] GameObject _facebookBenefitsPanel;
    [SerializeField] Graphic _facebookBenefitsBg;
    [SerializeField] GameObject[] _facebookInviteButtons;
    [SerializeField] GameObject _facebookInvitePanel;
    [SerializeField] Graphic _facebookInviteBg;
    [SerializeField] Sprite[] _npcSprites;
    [SerializeField] Sprite[] _genericPlayerSprites;
    [SerializeField] GameObject _facebookParticleEffect;

    public LeaderboardFilter Filter = LeaderboardFilter.Friends;

    int _friendInviteValue = 250;
    int _fbContectValue = 500;
    string _myName;
	string _myFbId;
	bool _isDynamoDBAttached;
	/// <summary>
	/// Highscore last confirmed as saved to DynamoDB; UpdateFBScoreDatabase only writes when the
	/// cloud highscore differs from it, and Logout resets it to 0 so the next login writes again.
	/// </summary>
	int _lastSubmittedFBHighscore;
	/// <summary>
	/// DateTime ticks of the last finished reload; UpdateLeaderboardUI treats FriendList as fresh
	/// for twenty minutes after it.
	/// </summary>
	long _lastScoreUpdateTime;
	/// <summary>
	/// Rank of the local player on the global social leaderboard, written by leaderboard load
	/// callbacks and copied onto the player's entry by ProcessNewFriendList.
	/// </summary>
	int _localUserGlobalRank;
	bool _refreshOnEnable;
	/// <summary>
	/// Set while RunGetScores is assembling a list; reload requests that reach the check while it
	/// is set are dropped, not queued.
	/// </summary>
	bool _isUpdatingScores;
	
	/// <summary>
	/// Sorted by score, highest first, after each reload; null until the first reload finishes.
	/// </summary>
	public List<Friend> FriendList { get; private set;}
	
	#endregion



	#region Handling of Awake, Destroy, OnEnable and Start
	
	/// <summary>
	/// When a scene brings a second handler, the new one copies the cached identity, list and score
	/// bookkeeping from the old one and destroys the old object, so the instance holding the
	/// current scene's UI references survives while the data carries over.
	/// </summary>
	protected override void Awake() {
		if (Instance != null && Instance != this) {
			FriendList = Instance.FriendList;
			_myFbId = Instance._myFbId;
			_myName = Instance._myName;
			_lastSubmittedFBHighscore = Instance._lastSubmittedFBHighscore;
			_lastScoreUpdateTime = Instance._lastScoreUpdateTime;
			Destroy(Instance.gameObject);
		}
		
		DontDestroyOnLoad(gameObject);
		_instance = this;
		
        _facebookBenefitsLoginButton.onClick.AddListener(LoginInternal);

		// Facebook init is deferred through DelayExec; Initialize runs either as the FB.Init
		// callback or directly when the SDK is already initialized.
		this.DelayExec(0, () => {
			if (!FB.IsInitialized) {
				FB.Init(Initialize);
			} else {
				Initialize ();
			}
		});

        // Both handlers are removed again in OnDestroy; without that the static events would keep
        // calling into a destroyed handler.
        Cloud.OnSignedInChanged += Cloud_OnSignedInChanged;
        _WildCity.Map.MapManager.BackToMenu += MapManagerOnBackToMenu;
    }

    public void OnDestroy()
    {
        base.OnDestroy();

        CloudOnce.Cloud.OnSignedInChanged -= Cloud_OnSignedInChanged;
        _WildCity.Map.MapManager.BackToMenu -= MapManagerOnBackToMenu;
    }

    public void ShowInviteDialog()
    {
        _facebookInvitePanel.SetActive(true);
        // Letting the background graphic catch raycasts blocks clicks on the UI behind the open
        // panel; HideInviteDialog turns it off again.
        _facebookInviteBg.raycastTarget = true;
        _facebookInvitePanel.GetComponent<Animator>().SetTrigger("show");
    }

    public void HideInviteDialog()
    {
        _facebookInvitePanel.SetActive(false);
        _facebookInviteBg.raycastTarget = false;
    }

    /// <summary>
    /// With showInfo, a player who has not yet claimed the connect reward first sees the benefits
    /// panel, whose button (wired in Awake) calls LoginInternal; otherwise login starts at once.
    /// </summary>
    public void Login(bool showInfo)
    {
        if (showInfo && 
            !CloudOnce.CloudVariables.FacebookConnectDone) 
        {
            _facebookBenefitsPanel.SetActive(true);
            _facebookBenefitsBg.raycastTarget = true;
            _facebookBenefitsPanel.GetComponent<Animator>().SetTrigger("show");
        }
        else 
        {
            LoginInternal();
        }
    }
    #endregion

    #region Leaderboard UI Handling
    /// <summary>
    /// Always tries to submit the player's highscore first. A cached list younger than twenty
    /// minutes is drawn directly: the friends filter shows the player, friends and NPCs ranked by
    /// position, and the global filter shows the player and global entries with their server ranks.
    /// Otherwise a reload starts, and RunGetScores calls this method again when done, when the
    /// fresh timestamp makes the cache branch win.
    /// </summary>
    public void UpdateLeaderboardUI() {
		UpdateFBScoreDatabase();
		if (FriendList != null && FriendList.Count > 0 && _lastScoreUpdateTime + TimeSpan.FromMinutes(20).Ticks > DateTime.Now.Ticks) {
			switch (Filter) {
			case LeaderboardFilter.Friends:
				UpdateLeaderboardUI(false, Friend.Type.ME, Friend.Type.FACEBOOK_FRIEND, Friend.Type.SOCIALPLATFORM_FRIEND, Friend.Type.NPC);
				break;
			case LeaderboardFilter.Global:
				UpdateLeaderboardUI(true, Friend.Type.ME, Friend.Type.SOCIALPLATFORM_GLOBAL);
				break;
			}
		} else {
			UpdateLeaderboardScores();
		}
	}

	/// <summary>
	/// FriendList is sorted highest first, so the loop keeps the last entry still above the
	/// player's running total and stops at the first one at or below it. With scores 900, 600, 300
	/// and a total of 400 it returns the 600 entry; it returns null when nobody is ahead or no list
	/// exists.
	/// </summary>
	public Friend FindNextFriend() {
		Friend nextFriend = null;
		if (FriendList != null && ScoreManager.Instance != null) {
			foreach (Friend friend in FriendList) {
                if (friend.Score > ScoreManager.Instance.ScoreTotal)
                {
                    nextFriend = friend;
                }
                else
                {
                    break;
                }
            }
		}
		return nextFriend;
	}
	#endregion

	/// <summary>
	/// Friends-only, all-time query for the first 100 positions of the highscore leaderboard.
	/// </summary>
	private static ILeaderboard GetFriendsLeaderboard() {
		ILeaderboard leaderboard = Social.CreateLeaderboard ();
		leaderboard.id = Leaderboards.Highscore_International.ID;
		leaderboard.userScope = UnityEngine.SocialPlatforms.UserScope.FriendsOnly;
		leaderboard.timeScope = UnityEngine.SocialPlatforms.TimeScope.AllTime;
		leaderboard.range = new UnityEngine.SocialPlatforms.Range(1, 100);
		return leaderboard;
	}

	/// <summary>
	/// Walks the sorted list from the bottom up, counting friend and NPC entries until it reaches
	/// the player's own entry, so the count is how many of them rank below the player. The
	/// pre-decrement starts at the last index and stops before index 0.
	/// </summary>
	private static void UpdateFriendsBeatenAchievement(List<Friend> FriendList) {
		//General Passed Friends Beaten
		int FriendsYouBeat = 0;
		for (int i = FriendList.Count; (--i) > 0; ) {
			if (FriendList[i].IsFriend || FriendList[i].NPC) {
				FriendsYouBeat++;
			} else if (FriendList[i].IsMe) {
				break;
			}
		}
		Debug.Log("UpdateFriendsBeatenAchievement: Friends beaten " + FriendsYouBeat);
		AchievementsManager.Update(AchievementsManager.FriendsBeaten, FriendsYouBeat);
	}

	private static void OnOnScoresReceived() {
		// Copying the delegate first means an unsubscribe between the null check and the call
		// cannot leave a null to invoke.
		Action handler = OnScoresReceived;
		if (handler != null) {
			handler();
		}
	}

	/// <summary>
	/// Clears the cached identity so the next reload uses the social platform or generic entry for
	/// the player, and resets the submitted score so a later login submits again.
	/// </summary>
	public void Logout() {
		FB.LogOut ();
		_myFbId = null;
		_myName = null;
		_lastSubmittedFBHighscore = 0;
		SetLoginButtonsVisible(true);
        SetInviteButtonsVisible(false);
		UpdateLeaderboardScores ();
	}
	
	/// <summary>
	/// The invite result goes to GetFriendInviteReward, which only acts on results without cancel
	/// or error.
	/// </summary>
	public void InviteFriend() {
		FB.Mobile.AppInvite(new Uri("https://fb.me/YOUR_APP_LINK_ID"), null, GetFriendInviteReward);
	}

	/// <summary>
	/// Exactly 50 entries is still within the limit; FilterGlobalScores keeps thinning until this
	/// returns false.
	/// </summary>
	private static bool IsGlobalScoreListTooLong(List<IScore> ScoresList) {
		return ScoresList.Count > 50;
	}

	/// <summary>
	/// Requests a 128 by 128 picture for the friend's ID through the Graph API; the result arrives
	/// asynchronously, so the generic sprite set earlier stays until it does, and stays for good on
	/// error.
	/// </summary>
	private static void GetAvatarPictureFromFacebook(Friend friend) {
		FB.API (Galbezo.Social.Facebook.FacebookUtils.GetPictureURL (friend.ID, 128, 128), HttpMethod.GET, delegate (IGraphResult pictureResult) {
			if (pictureResult.Error != null) {
				Debug.LogError (pictureResult.Error);
			} else {
				friend.ChangePic (pictureResult);
			}
		});
	}

    private void MapManagerOnBackToMenu()
    {
        UpdateLoginButton();
    }

    /// <summary>
    /// Any sign-in change, in or out, triggers a reload one second later.
    /// </summary>
    void Cloud_OnSignedInChanged (bool isLoggedIn)
    {
        this.DelayExec(1f, () => {
            UpdateLeaderboardScores();
        });
    }

    /// <summary>
    /// Runs once the Facebook SDK is ready: refreshes the login buttons and leaderboard, records an
    /// app activation, and shows invite buttons for a session that is already logged in.
    /// </summary>
    private void Initialize() {
        UpdateLoginButton();
        FB.ActivateApp ();

        if (FB.IsLoggedIn)
        {
            SetInviteButtonsVisible(true);
        }
    }

    private void SetLoginButtonsVisible(bool visible) {
        for (int i = 0; i < _facebookLoginButtons.Length; i++)
        {
            GameObject facebookLoginButton = _facebookLoginButtons[i];
            facebookLoginButton.SetActive(visible);
        }
    }

    private void SetInviteButtonsVisible(bool visible) {
        for (int i = 0; i < _facebookInviteButtons.Length; i++)
        {
            GameObject facebookInviteButton = _facebookInviteButtons[i];
            facebookInviteButton.SetActive(visible);
        }
    }

    /// <summary>
    /// When logged in but the ID is not yet known, the /me request comes first and OnGetName starts
    /// the reload; otherwise the leaderboard is drawn or reloaded straight away through
    /// UpdateLeaderboardUI.
    /// </summary>
    private void UpdateLoginButton() { 
		if (FB.IsLoggedIn) {
			SetLoginButtonsVisible(false);
			
			if (_myFbId == null) {
				this.DelayExec(0, () => {
					FB.API("/me?fields=name,id",  HttpMethod.GET, OnGetName);
				});
            } else {
                UpdateLeaderboardUI();
            }
        }
        else {
            UpdateLeaderboardUI();
        }
        _leaderboardPanel.SetActive(true);
    }
	
	/// <summary>
	/// A missing key leaves the matching field as it was; without an ID, RunGetScores cannot add
	/// the Facebook entry, and the next UpdateLoginButton asks again.
	/// </summary>
	private void OnGetName(IResult result) {
        var dictionary = result.ResultDictionary as Dictionary<string, object>;
        
		if (dictionary != null && dictionary.ContainsKey("name")) {
			_myName = dictionary["name"].ToString();
		}
		if (dictionary != null && dictionary.ContainsKey("id")) {
			_myFbId = dictionary["id"].ToString();
		}
		
		UpdateLeaderboardScores();
	}

    private void LoginInternal()
    { 
        _facebookBenefitsPanel.SetActive(false);
        _facebookBenefitsBg.raycastTarget = false;
        var permissions = new List<string>() {"public_profile", "email", "user_friends"};
        FB.LogInWithReadPermissions(permissions, OnLogin);
    }

    /// <summary>
    /// A failed login is only logged. On success, the first connection grants 1000 coins and plays
    /// the particle effect, guarded by the cloud flag FacebookConnectDone, which is set and saved
    /// immediately so later logins don't pay again.
    /// </summary>
    private void OnLogin(IResult result) {
        if (result.Error != null) {
            Debug.Log("Facebook Login failed: " + result.Error);
		}
		else {
			UpdateLoginButton();
			if (FB.IsLoggedIn && !CloudOnce.CloudVariables.FacebookConnectDone) 
            {
                GameAnalytics.NewDesignEvent("service:facebook:connected", 1);
                PlayerInventory.MenuCountCoins = 1000;
                PlayerInventory.AddCoins(1000, false, String.Empty, false);
                CloudOnce.CloudVariables.FacebookConnectDone = true;
                MiveRix.Singleton<CloudManager>.Instance.Save();
                _facebookParticleEffect.SetActive(true);
                _facebookParticleEffect.GetComponent<ParticleSystem>().Play();
            }
            
            if (FB.IsLoggedIn) {
                SetInviteButtonsVisible(true);
            }
        }
	}

	/// <summary>
	/// Each call starts a new coroutine; the busy flag inside RunGetScores keeps overlapping calls
	/// from building two lists at once.
	/// </summary>
	private void UpdateLeaderboardScores() {
		StartCoroutine(RunGetScores());
	}

	/// <summary>
	/// Polls every five real-time seconds until CloudVariables.LevelReached is positive and
	/// AppStartManager.LoadingProgress reaches 1; a coroutine started early can wait here
	/// indefinitely.
	/// </summary>
	IEnumerator RunGetScores() {
		while (CloudOnce.CloudVariables.LevelReached <= 0 || AppStartManager.LoadingProgress < 1) {
			yield return new WaitForSecondsRealtime(5);
		}
		
		if (_isUpdatingScores) {
			yield break;
		}
		
		_isUpdatingScores = true;
		// Built in a local list and only assigned to FriendList at the end, so UI code never sees
		// a half-built list.
		List<Friend> NewFriendList = new List<Friend>();
		
		yield return StartCoroutine(ActivateSocialPlatform());

		// The player's own entry is picked in order: Facebook identity, then the authenticated
		// social platform user with a gc_ prefix, then a generic entry labelled from the
		// localization table. Exactly one is added, always with the cloud highscore.
		bool WasLocalUserAdded = false;
		//Add me to the list
		if (FB.IsLoggedIn && _myFbId != null) 
        {
			Friend FacebookMe = new Friend(_myFbId, _myName, (uint)CloudOnce.CloudVariables.Highscore, Friend.Type.ME);
			NewFriendList.Add(FacebookMe);
			SetGenericPlayerSprite(FacebookMe);
			GetAvatarPictureFromFacebook(FacebookMe);
			WasLocalUserAdded = true;
		} 
        else if (Cloud.IsSignedIn && Social.Active.localUser.authenticated) 
        {
			try {
				Friend me = new Friend("gc_" + Social.Active.localUser.id, Social.Active.localUser.userName, (uint) CloudOnce.CloudVariables.Highscore, Friend.Type.ME);
				SetGenericPlayerSprite(me);
				StartCoroutine(GetAvatarPictureFromSocialPlatfrom(Social.Active.localUser, me));
				NewFriendList.Add(me);
				WasLocalUserAdded = true;
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}
		
		if (!WasLocalUserAdded) {
			Friend me = new Friend("fallback_", LanguageManager.Instance.GetTextValue("Menu.Label.YourScore"), (uint) CloudOnce.CloudVariables.Highscore, Friend.Type.ME);
			SetGenericPlayerSprite(me);
			NewFriendList.Add(me);
		}

		//Read all of the friends that are playing the game
		bool IsWaitingForFBFriends = false;
		// The callback clears the flag; the wait below gives up after about ten seconds of
		// smoothed frame time, and the reload then carries on without those friends.
		if (FB.IsLoggedIn) {
			IsWaitingForFBFriends = true;
			FB.API("app?fields=context", HttpMethod.GET, result => {
				OnGetFBFriendsUsingApp(result, NewFriendList);
				IsWaitingForFBFriends = false;
            });
        }

		float FbWaitTime = 0;
		while (IsWaitingForFBFriends && FbWaitTime < 10) {
			FbWaitTime += Time.smoothDeltaTime;
			yield return null;
		}

	    // Two social platform loads follow in order: friends first, with some entries dropped by
	    // the inline filter, then the global leaderboard thinned by FilterGlobalScores.
	    if (Cloud.IsSignedIn && Social.localUser.authenticated) {
	        //Retrieve all leaderboard players by using the Google Games
	        //This will give all friends and new friends who played before 
	        //but didnt install Facebook
	        yield return StartCoroutine(LoadSocialPlatformLeaderboard(Friend.Type.SOCIALPLATFORM_FRIEND, (NewList) => {
	            NewFriendList.AddRange(NewList);
	        }, SocialFriendScoreEntries => {
	            //Remove any scores found on Facebook
	            List<long> AllFriendScores = new List<long>();
	            foreach (Friend NewFriend in NewFriendList) {
	                if (NewFriend.FriendType == Friend.Type.FACEBOOK_FRIEND) {
	                    AllFriendScores.Add(NewFriend.Score);
	                }
	            }

	            //Get all scores with matching profile IDs
	            foreach (IScore ScoreEntry in SocialFriendScoreEntries.Values.ToList()) {
	                // The match is by score value, not by user ID, so any social entry with the
	                // same value as a Facebook friend entry is removed.
	                if (AllFriendScores.Contains(ScoreEntry.value)) {
	                    SocialFriendScoreEntries.Remove(ScoreEntry.userID);
	                }
	            }
            }, GetFriendsLeaderboard));

	        //Find anyone using Google Games globally, as a backup to Facebook showing global scores
	        yield return StartCoroutine(LoadSocialPlatformLeaderboard(Friend.Type.SOCIALPLATFORM_GLOBAL, globalNewList => {
	            NewFriendList.AddRange(globalNewList);
	        }, FilterGlobalScores, GetGlobalLeadeboard));
	    }

	    // Fills in the zero placeholder scores of Facebook friend entries from DynamoDB; entries
	    // not found keep 0, and ProcessNewFriendList later drops them.
	    yield return StartCoroutine(RetrieveFriendScores(NewFriendList, null));
		
        //Read all NPC names and scores

		int iNPC = GSLeaderboardNPCs.Instance.Rows.Count;
        // Rows are read from last to first, and row i is paired with _npcSprites[i], so the sprite
        // array needs at least as many elements as the sheet has rows; scores must parse as
        // unsigned integers.
        while (iNPC-- > 0)
        {
            string name = GSLeaderboardNPCs.Instance.Rows[iNPC]._Name;
            uint score = Convert.ToUInt32(GSLeaderboardNPCs.Instance.Rows[iNPC]._Score);
            Sprite avatar = _npcSprites[iNPC];
            Friend npc = new Friend(avatar, name, score, Friend.Type.NPC);
            NewFriendList.Add(npc);
        }

		// The order of the next steps matters: deduplication walks the sorted order, the
		// achievement count depends on the player's position in it, and the timestamp must be set
		// before UpdateLeaderboardUI so that call draws from cache instead of starting another
		// reload.
		NewFriendList.Sort(new FriendCompare());
		ProcessNewFriendList(NewFriendList);
			
		UpdateFriendsBeatenAchievement(NewFriendList);		
		FriendList = NewFriendList;
		_lastScoreUpdateTime = DateTime.Now.Ticks;
		_isUpdatingScores = false;
		
		UpdateLeaderboardUI ();
        yield return null;
    }

	/// <summary>
	/// Sorts by score, highest first; equal scores fall back to ascending Rank. Scores 800 and 500
	/// compare as 500 minus 800 cast to int, which is negative, so the 800 entry comes first.
	/// </summary>
	private class FriendCompare : IComparer<Friend> {
		public int Compare(Friend x, Friend y) {
			if (x.Score != y.Score) {
				return (int)(y.Score - x.Score);
			} else {
				return x.Rank - y.Rank;
			}
		}
	}
	
	/// <summary>
	/// Ascending by score value, used by FilterGlobalScores to put neighbouring scores next to each
	/// other.
	/// </summary>
	class ScoreCompare : IComparer<IScore> {
		public int Compare(IScore x, IScore y) {
			return (int) (x.value - y.value);
		}
	}
	
	/// <summary>
	/// Picks a placeholder avatar from the ID's hash, so the same ID gets the same sprite within a
	/// run: with four sprites and a hash of -10, the index is 10 mod 4 = 2. A null slot leaves the
	/// avatar unchanged.
	/// </summary>
	void SetGenericPlayerSprite(Friend player) {
		if (_genericPlayerSprites != null && _genericPlayerSprites.Length > 0) {
			int playerIdHash = player.ID.GetHashCode();
			int spriteIndex = Math.Abs(playerIdHash) % _genericPlayerSprites.Length;
			if (_genericPlayerSprites [spriteIndex] != null) {
				player.SetAvatar (_genericPlayerSprites [spriteIndex]);
			}
		}
	}

    /// <summary>
    /// Global, all-time query with no explicit range set.
    /// </summary>
    private ILeaderboard GetGlobalLeadeboard() {
        ILeaderboard globalLeadeboard = Social.CreateLeaderboard();
        globalLeadeboard.id = Leaderboards.Highscore_International.ID;
        globalLeadeboard.userScope = UnityEngine.SocialPlatforms.UserScope.Global;
        globalLeadeboard.timeScope = UnityEngine.SocialPlatforms.TimeScope.AllTime;
        return globalLeadeboard;
	}

	/// <summary>
	/// Each tier passes the player's cloud highscore plus an offset and a count of 5 straight into
	/// Range; with a highscore of 3000, tier 1 passes 3500 and 5.
	/// </summary>
	private ILeaderboard GetGlobalLeaderboardTier1() {
		return GetSegmentGlobalLeaderboard(CloudOnce.CloudVariables.Highscore + 500, 5);
	}
	
	private ILeaderboard GetGlobalLeaderboardTier2() {
		return GetSegmentGlobalLeaderboard(CloudOnce.CloudVariables.Highscore + 1000, 5);
	}
	
	private ILeaderboard GetGlobalLeaderboardTier3() {
		return GetSegmentGlobalLeaderboard(CloudOnce.CloudVariables.Highscore + 2500, 5);
	}
	
	private ILeaderboard GetGlobalLeaderboardTier4() {
		return GetSegmentGlobalLeaderboard(CloudOnce.CloudVariables.Highscore + 10000, 5);
	}

	private ILeaderboard GetSegmentGlobalLeaderboard(int minScore, int entryCount) {
		ILeaderboard globalLeadeboard = Social.CreateLeaderboard();
		globalLeadeboard.id = Leaderboards.Highscore_International.ID;
		globalLeadeboard.userScope = UnityEngine.SocialPlatforms.UserScope.Global;
		globalLeadeboard.timeScope = UnityEngine.SocialPlatforms.TimeScope.AllTime;
		globalLeadeboard.range = new UnityEngine.SocialPlatforms.Range(minScore, entryCount);
		return globalLeadeboard;
	}

	/// <summary>
	/// Walks backwards so RemoveAt does not shift entries still to visit. For other players, a
	/// repeated ID keeps the copy nearest the end of the list and drops earlier ones, and scores of
	/// 0 are removed. The player's entry gets the stored global rank, and NPC entries are left
	/// untouched.
	/// </summary>
	private void ProcessNewFriendList(List<Friend> newFriendList) {
		//Remove invalid entries
		List<string> processeddFriends = new List<string>();
		for (int i = newFriendList.Count; (i--) > 0;) {
			Friend friend = newFriendList [i];
			if (friend.FriendType != Friend.Type.ME && friend.FriendType != Friend.Type.NPC) {
				if (processeddFriends.Contains(friend.ID)) {
					newFriendList.RemoveAt(i);
				} else if (friend.Score <= 0) {
					newFriendList.RemoveAt(i);
				} else {
					processeddFriends.Add(friend.ID);
				}
			} else if (friend.FriendType == Friend.Type.ME) {
				friend.Rank = _localUserGlobalRank;
			}
		}
	}

	/// <summary>
	/// When the cloud session is signed in but the social user isn't authenticated, switches
	/// Social.Active to Play Games and waits for the Authenticate callback, whatever its result;
	/// otherwise returns at once.
	/// </summary>
	IEnumerator ActivateSocialPlatform() {
		if (Cloud.IsSignedIn && !Social.Active.localUser.authenticated) {
			var isAuthorizing = true;
			Social.Active = GooglePlayGames.PlayGamesPlatform.Instance;
			GooglePlayGames.PlayGamesPlatform.Activate();
			Social.Active.localUser.Authenticate(result => isAuthorizing = false);
			while (isAuthorizing) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Sorts scores ascending, then repeatedly removes the lower of any neighbouring pair closer
	/// than the threshold, doubling it (50, 100, 200 and so on) until at most 50 remain. Removal
	/// also deletes from the passed dictionary, which is what the caller keeps. For example, with a
	/// threshold of 50, scores 1000, 1020, 1200 lose 1000, since 1020 is within 50 of it.
	/// </summary>
	void FilterGlobalScores(Dictionary<string, IScore> GlobalScoreList) {
		//When the global list is too long sow down the numbers
		List<IScore> ScoresList = GlobalScoreList.Values.ToList ();
		ScoresList.Sort (new ScoreCompare ());
		int tooCloseThreshold = 50;
		while (IsGlobalScoreListTooLong(ScoresList)) {
			for (int i = 0; i < ScoresList.Count - 1 && IsGlobalScoreListTooLong(ScoresList); i++) {
				if (Mathf.Abs (ScoresList [i + 1].value - ScoresList [i].value) < tooCloseThreshold) {
					GlobalScoreList.Remove (ScoresList [i].userID);
					ScoresList.RemoveAt (i);
					i--;
				}
			}
			tooCloseThreshold *= 2;
		}
	}

	/// <summary>
	/// Loads each leaderboard in turn, waiting on its callback before the next, and merges entries
	/// by user ID, keeping the first occurrence. The local user's entry is never added; its rank
	/// updates _localUserGlobalRank instead, as does localUserScore on global loads. After the
	/// optional filter, profiles are loaded for the remaining IDs and turned into sp_-prefixed
	/// entries carrying the server rank. OnDone receives the list, which is empty when nothing
	/// loaded.
	/// </summary>
	IEnumerator LoadSocialPlatformLeaderboard(Friend.Type Type, Action<List<Friend>> OnDone, Action<Dictionary<string, IScore>> OnFilterResults, params Func<ILeaderboard>[] Leaderboards) {
		int LoadCount = Leaderboards.Count();
		//Retrieve all leaderboard players by using the Google Games
		Dictionary<string, IScore> SocialScores = new Dictionary<string, IScore> ();
		foreach (Func<ILeaderboard> LeaderboardGetter in Leaderboards) {
		    ILeaderboard Leaderboard = LeaderboardGetter.Invoke();
            bool IsLoadingScores = true;
			// A failed load adds nothing but still clears the wait flag, so the loop moves on.
			Leaderboard.LoadScores((bool LoadScoresResult) => {
				//We loaded all leaderboards we wanted for Friends
				if (LoadScoresResult) {
					if (Type == Friend.Type.SOCIALPLATFORM_GLOBAL) {
						if (Leaderboard.localUserScore != null) {
							_localUserGlobalRank = Leaderboard.localUserScore.rank;
						}
					}
                    foreach (IScore ScoreEntry in Leaderboard.scores) {
                        bool isMatchingLocalUser = ScoreEntry.userID.Equals(Social.localUser.id);
                        //Ignore repeating!
                        if (!isMatchingLocalUser && !SocialScores.ContainsKey(ScoreEntry.userID)) {
                            SocialScores.Add (ScoreEntry.userID, ScoreEntry);
						} else if (isMatchingLocalUser && ScoreEntry.rank > 0) {
							_localUserGlobalRank = ScoreEntry.rank;
						}
                    }
                }
				IsLoadingScores = false;
            });
            while (IsLoadingScores) {
                yield return null;
            }
		}

		//But only if there is a delegate filter
		if (OnFilterResults != null) {
			OnFilterResults.Invoke (SocialScores);
		}

		List<Friend> NewFriendList = new List<Friend>();
		//After all leaderboards loaded, collect all scores and make a list
		if (SocialScores.Count > 0) {
			bool IsWaitingForProfiles = true;
			//Match the user image to the score
			Social.Active.LoadUsers(SocialScores.Keys.ToArray(), (IUserProfile[] loadUserResult) => {
				//Collect user and scores in order to later find matching profiles
				Dictionary<IUserProfile, Friend> FriendMap = new Dictionary<IUserProfile, Friend>();
				foreach (IUserProfile Profile in loadUserResult) {
					IScore ScoreEntry = SocialScores[Profile.id];
					Friend GoogleFriend = new Friend("sp_" + Profile.id, Profile.userName, (uint) ScoreEntry.value, Type);
					SetGenericPlayerSprite(GoogleFriend);
					GoogleFriend.Rank = ScoreEntry.rank;
					FriendMap.Add(Profile, GoogleFriend);
					NewFriendList.Add(GoogleFriend);
				}
				IsWaitingForProfiles = false;
				StartCoroutine(GetAllAvatarPicturesFromSocialPlatform(loadUserResult, FriendMap));
			});

			while (IsWaitingForProfiles) {
				yield return null;
			}
		}
		
		OnDone(NewFriendList);
		yield return null;
	}

	/// <summary>
	/// Loads one profile picture at a time, with a short pause between them.
	/// </summary>
	IEnumerator GetAllAvatarPicturesFromSocialPlatform(IUserProfile[] profiles, Dictionary<IUserProfile, Friend> FriendMap) {
		foreach (IUserProfile UserProfile in profiles) {
			yield return StartCoroutine(GetAvatarPictureFromSocialPlatfrom(UserProfile, FriendMap[UserProfile]));
			//Give the app a break before attempting to download more images
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Polls the profile image for about five seconds of smoothed frame time; on timeout the entry
	/// keeps its generic sprite.
	/// </summary>
	IEnumerator GetAvatarPictureFromSocialPlatfrom(IUserProfile user, Friend userObject) {
		//Some avatars are not available
		float TimeOut = 5;
		while (user.image == null) {
			TimeOut -= Time.smoothDeltaTime;
			if (TimeOut <= 0) {
				yield break;
			}
			yield return null;
		}
		
		userObject.ChangePic(user.image);
		yield return null;
	}

	/// <summary>
	/// Reads context.friends_using_app.data from the raw JSON. Each friend gets a placeholder score
	/// of 0, filled in later from DynamoDB. A missing key or wrong type ends parsing silently,
	/// keeping friends added before the failure.
	/// </summary>
	void OnGetFBFriendsUsingApp(IResult result, List<Friend> NewFriendList) {
		if (FB.IsLoggedIn && !result.Cancelled && string.IsNullOrEmpty(result.Error)) {
			try{ 
				Dictionary<string, object> resultDict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				//List all friends that have the app
				var context = (Dictionary<string, object>) resultDict["context"];
			    var friends = (Dictionary <string, object>) context["friends_using_app"];
				var data = (List<object>) friends["data"];
				foreach (object friend in data) {
					var friendDict = (Dictionary<string, object>)friend;
					var fromId = Convert.ToString(friendDict["id"]);
					var fromName = Convert.ToString(friendDict["name"]);
					Friend FacebookFriend = new Friend(fromId, fromName, 0, Friend.Type.FACEBOOK_FRIEND);
					NewFriendList.Add(FacebookFriend);
					GetAvatarPictureFromFacebook(FacebookFriend);
				}
            } catch {
				//Catch malformed data
			}
		}
	}
	
	/// <summary>
	/// Queries DynamoDB in batches of 50 list positions, adding keys only for Facebook friend
	/// entries. The batch count is Count/50 + 1, so 120 entries give three batches (0-49, 50-99,
	/// 100-119), and 100 entries give a third batch with no keys. Results are matched back by ID.
	/// Without a network connection each batch is skipped and scores stay as they are.
	/// </summary>
	IEnumerator RetrieveFriendScores(List<Friend> NewFriendList, Action<List<Friend>> OnSuccess) {
		int BatchSize = 50;
		DynamoDBContext DB = GetDatabaseContext ();

		//Read all Facebook scores
		int ScoreBatchCount = (NewFriendList.Count / BatchSize) + 1;
		int iScoreBatch = 0;
		while (iScoreBatch < ScoreBatchCount) {
			var DBGet = DB.CreateBatchGet<ScoreEntry>();
			for (int iFriend = 0; iFriend < BatchSize; iFriend++) {
				int iFriendINdex = (iScoreBatch * BatchSize) + iFriend;
				if (iFriendINdex < NewFriendList.Count) {
					Friend TheFriend = NewFriendList[iFriendINdex];
					if (TheFriend.FriendType == Friend.Type.FACEBOOK_FRIEND) {
						DBGet.AddKey(TheFriend.ID);
					}
				} else {
					// Past the end of the list, jumps the counter to end the inner loop.
					iFriend = BatchSize;
				}
			}
			
			//Call the Amazon dynamo db
            bool IsDownloadingScores = true;
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                DBGet.ExecuteAsync(ScoreResult =>
                {
                    foreach (ScoreEntry Score in DBGet.Results)
                    {
                        foreach (Friend TheFriend in NewFriendList)
                        {
                            if (TheFriend.ID.Equals(Score.PlayerID))
                            {
                                TheFriend.Score = (uint)Score.Score;
                            }
                        }
                    }

                    IsDownloadingScores = false;
                });
            }
            else
            {
                IsDownloadingScores = false;
            }
            while (IsDownloadingScores) {
				yield return null;
			}

			iScoreBatch++;
		}

		if (OnSuccess != null)
		{
			OnSuccess(NewFriendList);
		}

		yield return null;
	}

	[DynamoDBTable("WildCityRushHighscore")]
	public class ScoreEntry {
		public ScoreEntry(string PlayerID, int Score) {
			this.PlayerID = PlayerID;
			this.Score = Score;
		}
		public ScoreEntry() {}

		[DynamoDBHashKey]
		public string PlayerID { get; set; }
		[DynamoDBProperty]
		public int Score { get; set; }
	}

	/// <summary>
	/// Destroys the old rows, refreshes the player's entry from the current cloud highscore, keeps
	/// entries of the requested types with a positive score, sorts them and instantiates one row
	/// each. With showAbsoluteRank each row shows the server rank; otherwise it shows the 1-based
	/// position in this filtered list.
	/// </summary>
	void UpdateLeaderboardUI(bool showAbsoluteRank, params Friend.Type[] Types) {
		List<GameObject> Friends = new List<GameObject>();
		//Clear any loaded data
		if (_leaderboardPanel != null) {
			foreach (Transform child in _leaderboardPanel.transform) {
				// Destroy is deferred until the end of the frame, so the old children are still
				// present while the new rows are created.
				Destroy(child.gameObject);
			}
		}

		//Sort all friends once again
		List<Friend> FriendsWithScores = new List<Friend>();
		if (FriendList != null) {
			foreach (Friend TheFriend in FriendList) {
				//Update our score before doing the list
				if (TheFriend.FriendType == Friend.Type.ME) {
					TheFriend.Score = (uint) CloudOnce.CloudVariables.Highscore;
				}

				if (Types.Contains(TheFriend.FriendType) && TheFriend.Score > 0) {
					FriendsWithScores.Add(TheFriend);
				}
			}
		}

		FriendsWithScores.Sort(new FriendCompare());
		if (_leaderboardPanel != null) {
			int rank = 1;
			foreach (Friend TheFriend in FriendsWithScores) {
				GameObject NewPlayer = Instantiate(_user);
				int actualRank = showAbsoluteRank ? TheFriend.Rank : rank;
				NewPlayer.GetComponent<FBUsers> ().SetUser (TheFriend, actualRank, _leaderboardPanel.transform);
				rank++;
			}	
		}

		OnOnScoresReceived();
	}

	/// <summary>
	/// Writes the player's cloud highscore under their Facebook ID when it differs from the last
	/// confirmed write; only a write without exception updates that value, so a failed write is
	/// retried on the next call.
	/// </summary>
	void UpdateFBScoreDatabase() {
		if (FB.IsLoggedIn && _myFbId != null) {
			int currentHighscore = CloudOnce.CloudVariables.Highscore;
			if (_lastSubmittedFBHighscore != currentHighscore) {
				DynamoDBContext DB = GetDatabaseContext ();
				DB.SaveAsync<ScoreEntry>(new ScoreEntry(_myFbId, currentHighscore), result => {
					Debug.Log("Sent score to dynamo db: " + result.Exception + ", " + result.State);
					if (result.Exception == null) {
						_lastSubmittedFBHighscore = currentHighscore;
					}
				});
			}
		}
	}

	/// <summary>
	/// Attaches the Amazon Unity initializer once per handler; a new Cognito credentials object,
	/// client and context are created on every call, all in the US East 1 region.
	/// </summary>
	private DynamoDBContext GetDatabaseContext() {
		if (!_isDynamoDBAttached) {
			Amazon.UnityInitializer.AttachToGameObject(gameObject);
			_isDynamoDBAttached = true;
		}
		var CognitoCredentials = new CognitoAWSCredentials("YOUR_COGNITO_IDENTITY_POOL_ID", RegionEndpoint.USEast1);
		var DBClient = new AmazonDynamoDBClient(CognitoCredentials, RegionEndpoint.USEast1);
		var DB = new DynamoDBContext(DBClient);
		return DB;
	}

    /// <summary>
    /// Logs the cancel flag, error and raw response of a Graph call.
    /// </summary>
    void APICallback (IGraphResult result) {
        Debug.Log ("Canceled: " + result.Cancelled + "; Error: " + result.Error + "; RawResult: " + result.RawResult);
    }

	/// <summary>
	/// Cancelled or failed invites are ignored; otherwise the number of result entries, limited to
	/// 0 through 50, is logged and the invite dialog closes.
	/// </summary>
	void GetFriendInviteReward(IAppInviteResult result) {
		if (result.Cancelled || result.Error != null)
			return;
		var resultMap = result.ResultDictionary;
		var friendCount = Mathf.Clamp(resultMap.Count, 0, 50);
		Debug.Log("Friends invited:" + friendCount);
		HideInviteDialog();
	}
}
