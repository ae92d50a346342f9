/*
 * Connects a Facebook-signed-in player to Parse and keeps their high score and the leaderboards in
 * sync. Public entry points start coroutines that chain smaller coroutines. Each step leaves its
 * outcome in a private bool, which the caller reads after yielding on that step, because
 * coroutines return no value. Parse tasks and Facebook Graph callbacks are awaited by polling a
 * completion flag once per fixed update. Results go out through static events and the public
 * leaderboard arrays, while the local high score in PlayerPrefs under "HighScore" is reconciled
 * with the server Player record at login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Parse;
using Facebook;
using Facebook.MiniJSON;
using System.Threading.Tasks;

public class ParseController : MonoBehaviour 
{
    public delegate void ParseLoginSuccess();
    /// <summary>
    /// Static, so listeners subscribe on the class rather than an instance; raised when the login
    /// chain ends with the player record loaded and then saved or reconciled.
    /// </summary>
    public static event ParseLoginSuccess parseLoginSuccess;
    
    public delegate void ParseLoginFail();
    public static event ParseLoginFail parseLoginFail;
    
    public delegate void WorldDataPullSuccess();
    /// <summary>
    /// Raised by pullWorldDataProcess after the world query; a failed login on the way can raise
    /// the fail event before the query runs.
    /// </summary>
    public static event WorldDataPullSuccess worldDataPullSuccess;
    
    public delegate void WorldDataPullFail();
    public static event WorldDataPullFail worldDataPullFail;
    
    public delegate void FriendDataPullSuccess();
    public static event FriendDataPullSuccess friendDataPullSuccess;

    public delegate void FriendDataPullFail();
    public static event FriendDataPullFail friendDataPullFail;
    
    /// <summary>
    /// Set false by PullFacebookUserData before its Graph request and back to true by
    /// UserAPICallback on success or error; starting true means no wait is pending.
    /// </summary>
    private bool userData_CallBack = true;
    /// <summary>
    /// Same pattern for the friend-list request and FriendAPICallback; pullFriendDataProcess waits
    /// on this flag itself.
    /// </summary>
    private bool friendData_CallBack = true;
    private bool friendLBData_CallBack = true;
    
    public LeaderboardController leaderboardController;
    public FacebookController facebookController;
    /// <summary>
    /// True only after a successful login chain; the leaderboard pulls and SubmitScore read it to
    /// decide whether to log in first, and a failed Parse login or missing Facebook session sets it
    /// false.
    /// </summary>
    public bool loggedIn;
    
    /// <summary>
    /// The Parse user read after login; on first login its facebookId and displayName are filled
    /// from the Graph response, and facebookId is then used to find the Player record.
    /// </summary>
    ParseUser currentUser = null;
    /// <summary>
    /// Stamped with local time after each successful player save.
    /// </summary>
    public DateTime scorePostTime;
   
    Dictionary<string, object> userFBData;
    Dictionary<string, object> friendsListFBData;
    
    /// <summary>
    /// Result flags: each step clears its flag on entry and sets it true only on success, and the
    /// caller reads it right after yielding on that step.
    /// </summary>
    bool parseLoginProccess_Success;
    bool parseLogIn_Success;
    bool userData_Success;
    bool saveUser_Success;
    bool friendData_Success;
    
    /// <summary>
    /// Set by ProcessPlayerData when no Player record matched, telling the login flow to save the
    /// newly built record instead of reconciling scores.
    /// </summary>
    bool newPlayer;
    bool playerData_Success;
    bool savePlayer_Success;
    bool worldLBData_Sucess;
    bool friendLBData_Sucess;
    
    /// <summary>
    /// Set while the matching coroutine runs, so repeated calls to the public entry points do not
    /// start a second copy.
    /// </summary>
    bool pullFriendData_inProccess;
    bool pullWorldData_inProccess;
    bool parseLogin_inProcess;
    
    /// <summary>
    /// The user object attached to player prefs
    /// </summary>
    ParseObject userPlayerData;
    
    /// <summary>
    /// Filled by FriendAPICallback; LoadFriendLeaderboardData reads its ids, so the friend list
    /// must be pulled before the friend leaderboard query.
    /// </summary>
    FriendData[] friendData;
    /// <summary>
    /// Replaced as a whole on each successful query and left as it was when a query fails.
    /// </summary>
    public LeaderboardData[] worldLeaderboardData;
    public LeaderboardData[] friendsLeaderboardData;

    public void PullWorldLeaderboardData()
    {
        if (!pullWorldData_inProccess)
            StartCoroutine(pullWorldDataProcess());
    }
    
    public void PullFriendLeaderboardData()
    {
        if(!pullFriendData_inProccess)
            StartCoroutine(pullFriendDataProcess());
    }
    
    public void ParseLogIn()
    {
        if (!parseLogin_inProcess)
            StartCoroutine(parseLoginProcess());
    }
    
    /// <summary>
    /// Runs the full chain: Parse login through Facebook, a first-time profile fetch and user save,
    /// loading or creating the Player record, then saving or reconciling the high score. The
    /// outcome is left in parseLoginProccess_Success and loggedIn for callers that yield on it, and
    /// it is announced through the login events.
    /// </summary>
    IEnumerator parseLoginProcess()
    {
        Debug.Log("parseLoginProcess - FB.IsLoggedIn: " + FB.IsLoggedIn);
        parseLogin_inProcess = true;
        // Cleared at the start so a caller never reads a result left over from an earlier run.
        parseLoginProccess_Success = false;
        
        // Without a Facebook session there is no user id or token to log in with, so the chain
        // fails at once.
        if (FB.IsLoggedIn)
        {
            // Parse Login
            yield return StartCoroutine(ParseLogin());
            if (!parseLogIn_Success)
            {
                loggedIn = false;
                if (parseLoginFail != null)
                    parseLoginFail();
                parseLoginProccess_Success = false;
            }
            else
            {
                // A user without facebookId has never had the Graph profile copied in, which marks
                // a first login; returning users skip the Facebook call and the user save.
                if (!currentUser.ContainsKey("facebookId"))
                {
                    Debug.Log("New user - PullFacebookUserData");
                    // Retrieve Data From FB
                    yield return StartCoroutine(PullFacebookUserData());
                    if (!userData_Success)
                    {
                        if (parseLoginFail != null)
                            parseLoginFail();
                        parseLoginProccess_Success = false;
                        parseLogin_inProcess = false;
                        // Without the profile there is no facebookId to query the Player record
                        // by, so the chain stops here and clears its own in-process guard, because
                        // the reset at the end is skipped.
                        yield break;
                    }
                       
                    // Save User
                    yield return StartCoroutine(SaveUser());
                    if (!saveUser_Success)
                    {
                        if (parseLoginFail != null)
                            parseLoginFail();
                        parseLoginProccess_Success = false;
                    }
                }
                
                // Get Player Data
                yield return StartCoroutine(ProcessPlayerData());
                if (!playerData_Success)
                {
                    if (parseLoginFail != null)
                        parseLoginFail();
                    parseLoginProccess_Success = false;
                }
                else
                {
                    // A new Player record exists only locally until SavePlayer stores it, so the
                    // login counts as successful only after that save.
                    if (newPlayer)
                    {
                        yield return StartCoroutine(SavePlayer());
                        
                        if (!savePlayer_Success)
                        {
                            if (parseLoginFail != null)
                                parseLoginFail();
                            parseLoginProccess_Success = false;
                        }
                        else
                        {
                            loggedIn = true;
                            if (parseLoginSuccess != null)
                                parseLoginSuccess();
                            parseLoginProccess_Success = true;
                        }
                    }
                    else
                    {
                        // Updating Player High Score
                        int curPlayerScore = userPlayerData.Get<int>("highScore");    
                        int curPlayerPrefsScore = PlayerPrefs.GetInt("HighScore");
                        // The higher score wins on both sides. For example, server 80 and local
                        // 120 sets the record to 120 and saves it; server 200 and local 150 writes
                        // 200 into PlayerPrefs with no save; equal scores change nothing.
                        if (curPlayerScore < curPlayerPrefsScore)
                        {
                            userPlayerData["highScore"] = PlayerPrefs.GetInt("HighScore");
                            yield return StartCoroutine(SavePlayer());
                        
                            if (!savePlayer_Success)
                            {
                                if (parseLoginFail != null)
                                    parseLoginFail();
                                parseLoginProccess_Success = false;
                            }
                            else
                            {
                                loggedIn = true;
                                if (parseLoginSuccess != null)
                                    parseLoginSuccess();
                                parseLoginProccess_Success = true;
                            }
                        }
                        else if (curPlayerPrefsScore < curPlayerScore)
                        {
                            // Only the local copy changes here, so no network save is needed
                            // before reporting success.
                            PlayerPrefs.SetInt("HighScore", curPlayerScore);

                            loggedIn = true;
                            if (parseLoginSuccess != null)
                                parseLoginSuccess();
                            parseLoginProccess_Success = true;
                        }
                        else
                        {
                            loggedIn = true;
                            if (parseLoginSuccess != null)
                                parseLoginSuccess();
                            parseLoginProccess_Success = true;
                        }
                    }
                }
            }
        }
        else
        {
            loggedIn = false;
            if (parseLoginFail != null)
                parseLoginFail();
            parseLoginProccess_Success = false;
        }
        parseLogin_inProcess = false;
    }
    
    /// <summary>
    /// Pulls all leaderboard data, parse and fb data is pulled if user is not logged in
    /// </summary>
    IEnumerator pullWorldDataProcess()
    {
        pullWorldData_inProccess = true;
        
        // check if user needs to login first
        if (!loggedIn)
        {
            // Runs the login coroutine directly rather than through ParseLogIn, so the
            // parseLogin_inProcess guard is not checked on this path.
            yield return StartCoroutine(parseLoginProcess());
            if (!parseLoginProccess_Success)
            {
                if (worldDataPullFail != null)
                {
                    worldDataPullFail();
                }
            }
        }
        
        // The world query needs no player record, so it is issued whether or not the login above
        // succeeded.
        yield return StartCoroutine(LoadWorldLeaderboardData());
        
        // update leaderboard data
        if (!worldLBData_Sucess)
        {
            if (worldDataPullFail != null)
            {
                worldDataPullFail();
            }
        }
        else
        {
            if (worldDataPullSuccess != null)
            {
                worldDataPullSuccess();
            }
        }
          
        pullWorldData_inProccess = false;
    }
    
    /// <summary>
    /// Logs in if needed, fetches the Facebook friend list, then queries Player records for the
    /// player and those friends, reporting through the friend events.
    /// </summary>
    IEnumerator pullFriendDataProcess()
    {
        Debug.Log("pullFriendDataProcess");
        pullFriendData_inProccess = true;
        
        // check if user needs to login first
        if (!loggedIn)
        {
            yield return StartCoroutine(parseLoginProcess());
            if (!parseLoginProccess_Success)
            {
                if (friendDataPullFail != null)
                {
                    friendDataPullFail();
                }
            }
        }
        
        // Checked again after the login attempt, because the friend query needs a Facebook session
        // and the player's own record.
        if (loggedIn)
        {
            Debug.Log("pullFriendDataProcess - LoggedIn");
            // Retrieve Data From FB Friends
            StartCoroutine(PullFacebookFriendData());
            while (!friendData_CallBack)
                yield return new WaitForFixedUpdate();
            
            Debug.Log("friendData_Success - " + friendData_Success);
            if (userPlayerData == null)
                Debug.Log("userPlayerData == null");
            
            // userPlayerData is required because LoadFriendLeaderboardData adds the player's own
            // facebookId to the id list.
            if (!friendData_Success || userPlayerData == null)
            {
                if (friendDataPullFail != null)
                {
                    friendDataPullFail();
                }
            }
            else
            {
                yield return StartCoroutine(LoadFriendLeaderboardData());
                Debug.Log("friendLBData_Sucess - " + friendLBData_Sucess);
                // update leaderboard data
                if (!friendLBData_Sucess)
                {
                    if (friendDataPullFail != null)
                    {
                        friendDataPullFail();
                    }
                }
                else
                {
                    if (friendDataPullSuccess != null)
                    {
                        friendDataPullSuccess();
                    }
                }
            }
        }
        else
        {
            if (friendDataPullFail != null)
                friendDataPullFail();
        }
        
        pullFriendData_inProccess = false;
    }
    
    /// <summary>
    /// With a loaded Player record, returns the larger of the server and local scores; otherwise
    /// returns the local score, or 0 when none is stored. For example, server 120 and PlayerPrefs
    /// 150 gives 150.
    /// </summary>
    public int GetHighScore()
    {
        if (loggedIn && userPlayerData != null)
        {
            int curPlayerScore = userPlayerData.Get<int>("highScore");
            if (curPlayerScore < PlayerPrefs.GetInt("HighScore"))
            {
                return PlayerPrefs.GetInt("HighScore");
            }
            else
            {
                return curPlayerScore;
            }
        }
        else
        {
            if (PlayerPrefs.HasKey("HighScore"))
            {
                return PlayerPrefs.GetInt("HighScore");
            }
            else
            {
                return 0;
            }
        }    
    }
    
    /// <summary>
    /// Publicly accessible method to save new high score
    /// Used for saving process after user has logged in to parse
    /// If not logged in it will change it during login process
    /// </summary>
    public void SubmitScore(int newScore)
    {
        // Logged in: the score is compared with the server record, not PlayerPrefs. A higher score
        // is stored on the record and saved in a coroutine that is not waited on, and it is copied
        // to PlayerPrefs straight away.
        if (loggedIn && userPlayerData != null)
        {
            int hscore = userPlayerData.Get<int>("highScore");
            
            if (newScore > hscore)
            {
                userPlayerData["highScore"] = newScore;
                StartCoroutine(SavePlayer());
                PlayerPrefs.SetInt("HighScore", newScore);
            }
        }
        else 
        {
            // Not logged in: the score is kept locally only; the login started below uploads it
            // when it finds the server score lower.
            if (newScore > PlayerPrefs.GetInt("HighScore"))
                PlayerPrefs.SetInt("HighScore",newScore);
            
            // With a Facebook session but no Parse login, log in to Parse; without a Facebook
            // session, hand over to the Facebook controller first.
            if (FB.IsLoggedIn && !loggedIn)
            {
                //Log in to Parse
                ParseLogIn();
            }
            else if (!FB.IsLoggedIn)
            {
                //Log in to Facebook
                facebookController.CheckConnection();
            }
        }
    }
    
    #region Parse

    /// <summary>
    /// Logs in to Parse with the Facebook user id and access token, polls the task once per fixed
    /// update, and leaves the outcome in parseLogIn_Success.
    /// </summary>
    IEnumerator ParseLogin()
    {        
        Debug.Log(string.Format("FB.UserId: {0}", FB.UserId));
        parseLogIn_Success = false;
        Task<ParseUser> logInTask = ParseFacebookUtils.LogInAsync(FB.UserId, FB.AccessToken, DateTime.Now);
        
        // wait task to complete
        while (!logInTask.IsCompleted)
        {
            yield return new WaitForFixedUpdate();
        }
        
        // A faulted or cancelled task counts as failure; each inner exception is logged with its
        // Parse message and code.
        if (logInTask.IsFaulted || logInTask.IsCanceled)
        {
            Debug.LogError("Parse Login failed");
            Debug.LogError("t.Exception=" + logInTask.Exception);
            foreach (Exception exception in logInTask.Exception.InnerExceptions) 
            {
                ParseException parseException = (ParseException)exception;
                Debug.Log("Error message " + parseException.Message);
                Debug.Log("Error code: " + parseException.Code);
            }
            parseLogIn_Success = false;
        }
        else
        {
            // load working object of user
            ParseUser userFB = logInTask.Result;
            Debug.Log(string.Format("Parse Login Succeeded with userFB.ObjectId = {0} userFB.Username={1}", userFB.ObjectId, userFB.Username));
            
            // currentUser is read from ParseUser.CurrentUser; the task result is only logged.
            currentUser = ParseUser.CurrentUser;
            parseLogIn_Success = true;
        }
        
    }
    
    /// <summary>
    /// Stores the Facebook fields that UserAPICallback wrote onto currentUser; it runs only on
    /// first login and reports through saveUser_Success.
    /// </summary>
    IEnumerator SaveUser()
    {
        Debug.Log("Saving user - " + currentUser["displayName"]);
        saveUser_Success = false;
        
        Task saveTask = currentUser.SaveAsync();
        
        // wait task to complete
        while (!saveTask.IsCompleted)
        {
            yield return new WaitForFixedUpdate();
        }
        
        if (saveTask.IsFaulted || saveTask.IsCanceled)
        {
            saveUser_Success = false;
            Debug.LogError("Parse save failed");
            Debug.LogError("t.Exception=" + saveTask.Exception);
            foreach (Exception exception in saveTask.Exception.InnerExceptions) 
            {
                ParseException parseException = (ParseException)exception;
                Debug.Log("Error message " + parseException.Message);
                Debug.Log("Error code: " + parseException.Code);
            }
        } 
        else
        {
            saveUser_Success = true;
            Debug.Log(currentUser["displayName"] + " - User saved to Parse");
            currentUser = ParseUser.CurrentUser;
        }
        
    }
    
    /// <summary>
    /// Saves userPlayerData and sets savePlayer_Success. The login flow uses it for new records and
    /// raised scores, and SubmitScore uses it without waiting; userPlayerData must be loaded or
    /// created first.
    /// </summary>
    IEnumerator SavePlayer()
    {
        savePlayer_Success = false;
        Debug.Log("Saving player");
        
        Task saveTask = userPlayerData.SaveAsync();
        
        // wait task to complete
        while (!saveTask.IsCompleted)
        {
            yield return new WaitForFixedUpdate();
        }
        
        if (saveTask.IsFaulted || saveTask.IsCanceled)
        {
            savePlayer_Success = false;
            Debug.LogError("Parse save player failed");
            Debug.LogError("t.Exception=" + saveTask.Exception);
            foreach (Exception exception in saveTask.Exception.InnerExceptions) 
            {
                ParseException parseException = (ParseException)exception;
                Debug.Log("Error message " + parseException.Message);
                Debug.Log("Error code: " + parseException.Code);
            }
        } 
        else
        {
            savePlayer_Success = true;
            Debug.Log(string.Format("Player {0} - Saved to Parse", (string)userPlayerData["name"]));
            // Records when the last score save reached the server, using local time.
            scorePostTime = DateTime.Now;
        }
        
    }
    
    /// <summary>
    /// Finds the Player record whose facebookId matches the current user, so currentUser must
    /// already hold facebookId from this login or an earlier one.
    /// </summary>
    IEnumerator ProcessPlayerData()
    {
        newPlayer = false;
        playerData_Success = false;
        Debug.Log("Loading Player Data");

        ParseQuery<ParseObject> query = ParseObject.GetQuery("Player").WhereEqualTo("facebookId", (string)currentUser["facebookId"]);
        Task<IEnumerable<ParseObject>> loadPlayer = query.FindAsync();
        
        while (!loadPlayer.IsCompleted)
        {
            yield return new WaitForFixedUpdate();
        }
        
        if (loadPlayer.IsFaulted || loadPlayer.IsCanceled)
        {
            playerData_Success = false;
            Debug.LogError("Parse load player failed");
            Debug.LogError("t.Exception=" + loadPlayer.Exception);
            foreach (Exception exception in loadPlayer.Exception.InnerExceptions) 
            {
                ParseException parseException = (ParseException)exception;
                Debug.Log("Error message " + parseException.Message);
                Debug.Log("Error code: " + parseException.Code);
            }
        } 
        else
        {
            playerData_Success = true;
            Debug.Log("Parse load player successful");
            
            var data = loadPlayer.Result;
            List<ParseObject> loadedData = new List<ParseObject>();
            foreach (ParseObject res in data) 
            {
                loadedData.Add(res);
            }
            Debug.Log("loadedData.Count: " + loadedData.Count);
            // With several matches, the first one returned is used; with none, a new record is
            // built locally and newPlayer tells the login flow to save it.
            if (loadedData.Count > 1)
            {
                Debug.LogError("There are duplicate player data");
                userPlayerData = loadedData[0];
            }
            else if (loadedData.Count == 0)
            {
                newPlayer = true;
                Debug.Log("ProcessPlayerData - new player");
                userPlayerData = new ParseObject("Player");
                userPlayerData["name"] = currentUser["displayName"];
                userPlayerData["facebookId"] = currentUser["facebookId"];
                
                // highScore is set only when a local score exists; a record saved without it is
                // left out of both leaderboard queries, which require highScore to exist.
                if (PlayerPrefs.HasKey("HighScore"))
                {
                    userPlayerData["highScore"] = PlayerPrefs.GetInt("HighScore");
                }
            }
            else
            {
                foreach (ParseObject res in loadedData) 
                {
                    Debug.Log(res.Get<string>("facebookId"));
                }
                userPlayerData = loadedData[0];
            } 
        }
    }
    
    /// <summary>
    /// Fetches at most 100 Player records that are not banned and have both facebookId and
    /// highScore, ordered from the highest score.
    /// </summary>
    IEnumerator LoadWorldLeaderboardData()
    {
        worldLBData_Sucess = false;
        Debug.Log("Loading World High Score");

        ParseQuery<ParseObject> query = ParseObject.GetQuery("Player").WhereNotEqualTo("isBanned", true).WhereExists("facebookId").OrderByDescending("highScore").WhereExists("highScore").Limit(100);
        Task<IEnumerable<ParseObject>> loadScore = query.FindAsync();
        
        while (!loadScore.IsCompleted)
        {
            yield return new WaitForFixedUpdate();
        }
        
        if (loadScore.IsFaulted || loadScore.IsCanceled)
        {
            worldLBData_Sucess = false;
            Debug.LogError("Parse load World High Score failed");
            Debug.LogError("t.Exception=" + loadScore.Exception);
            foreach (Exception exception in loadScore.Exception.InnerExceptions) 
            {
                ParseException parseException = (ParseException)exception;
                Debug.Log("Error message " + parseException.Message);
                Debug.Log("Error code: " + parseException.Code);
            }
        } 
        else
        {
            worldLBData_Sucess = true;
            Debug.Log("Parse load World High Score successful");
            
            var data = loadScore.Result;
            List<LeaderboardData> tempWorldData = new List<LeaderboardData>();
            // Ranks follow the returned order starting at 1, so tied scores still get distinct
            // ranks: scores 500, 500, 300 become ranks 1, 2, 3.
            int rank = 1;
            foreach (ParseObject res in data)
            {
                LeaderboardData tempData = new LeaderboardData();
                tempData.name = res.Get<string>("name");
                tempData.score = res.Get<int>("highScore");
                
                tempData.rank = rank;
                tempData.id = res.Get<string>("facebookId");
                
                tempWorldData.Add(tempData);
                rank++;
            }
            
            // The public array is replaced only here, after the loop, so readers never see a
            // partly built list.
            worldLeaderboardData = tempWorldData.ToArray();
        }
    }
    
    /// <summary>
    /// Builds the friend board from the player's own facebookId plus every id in friendData, with
    /// the same ban filter, field checks, order and 100-record limit as the world board.
    /// </summary>
    IEnumerator LoadFriendLeaderboardData()
    {
        friendLBData_Sucess = false;
        Debug.Log("Loading Friend Leaderboard Data");
        
        if (userPlayerData == null)
        {
            Debug.LogError("Yo userPlayerData == null, werd");
        }
        else
        {
            // The player's own id is included so they appear among their friends; a friend with no
            // Player record matches nothing.
            List<string> tempIds = new List<string>();
            tempIds.Add(userPlayerData.Get<string>("facebookId"));
            for (int i = 0; i < friendData.Length; i++)
            {
                tempIds.Add(friendData[i].id);
            }
            string[] friendLeaderboardIds = tempIds.ToArray();
            ParseQuery<ParseObject> query = ParseObject.GetQuery("Player")
                                .WhereContainedIn("facebookId", friendLeaderboardIds)
                                .WhereNotEqualTo("isBanned", true)
                                .OrderByDescending("highScore")
                                .WhereExists("highScore")
                                .Limit(100);
            Task<IEnumerable<ParseObject>> loadScore = query.FindAsync();
            
            while (!loadScore.IsCompleted)
            {
                yield return new WaitForFixedUpdate();
            }
            
            if (loadScore.IsFaulted || loadScore.IsCanceled)
            {
                friendLBData_Sucess = false;
                Debug.LogError("Parse load World High Score failed");
                Debug.LogError("t.Exception=" + loadScore.Exception);
                foreach (Exception exception in loadScore.Exception.InnerExceptions) 
                {
                    ParseException parseException = (ParseException)exception;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            } 
            else
            {
                friendLBData_Sucess = true;
                Debug.Log("Parse load Friend Leaderboard Successful");
                
                var data = loadScore.Result;
                List<LeaderboardData> tempFriendData = new List<LeaderboardData>();
                // Ranks are positions within this friends-only result, counted from 1 like the
                // world board.
                int rank = 1;
                foreach (ParseObject res in data) 
                {
                    Debug.Log("Score: " + res.Get<int>("highScore") + " and Name: " + res.Get<string>("name"));
                    LeaderboardData tempData = new LeaderboardData();
                    tempData.name = res.Get<string>("name");
                    tempData.score = res.Get<int>("highScore");
                    
                    tempData.rank = rank;
                    tempData.id = res.Get<string>("facebookId");
                    
                    tempFriendData.Add(tempData);
                    rank++;
                }
                
                friendsLeaderboardData = tempFriendData.ToArray();
            }
        }
    }
    
    #endregion
    
    #region Facebook Calls

    /// <summary>
    /// Asks the Graph API for the user's profile and waits until UserAPICallback sets
    /// userData_CallBack, leaving the outcome in userData_Success.
    /// </summary>
    IEnumerator PullFacebookUserData ()
    {
        Debug.Log("PullFacebookUserData");
        
        userData_Success = false;
        userData_CallBack = false;
        FB.API("/me?fields=name,first_name,last_name,id,gender", HttpMethod.GET, UserAPICallback);
        
        while (!userData_CallBack)
            yield return new WaitForFixedUpdate();
    }
   
    /// <summary>
    /// On error only the flags are set. On success, the JSON name, id and, if present, gender are
    /// written onto currentUser, which SaveUser then stores.
    /// </summary>
    void UserAPICallback (FBResult result)
    {
        Debug.Log("APICallback");
        
        if (result.Error != null) // something went wrong
        {
            Debug.Log("APICallback - error: " + result.Error);
            userData_Success = false;
            userData_CallBack = true;
            return;
        }
        
        userFBData = Json.Deserialize (result.Text) as Dictionary<string, object>;
            
        currentUser["displayName"] = (string)userFBData["name"];
        currentUser["facebookId"] = (string)userFBData["id"];
        Debug.Log("APICallback - success  name: " + userFBData["name"]);
        if (userFBData.ContainsKey("gender")) 
        {
            currentUser["gender"] = (string)userFBData["gender"];
        }
        userData_Success = true;
        // Set last, after currentUser is filled, so the waiting coroutine resumes only once the
        // fields are in place.
        userData_CallBack = true;
    }
    
    /// <summary>
    /// Requests the friend list in the same way and waits on friendData_CallBack.
    /// </summary>
    IEnumerator PullFacebookFriendData ()
    {
        Debug.Log("PullFacebookFriendData");
        
        friendData_Success = false;
        friendData_CallBack = false;
        FB.API("me/friends?fields=name,first_name,last_name,id,gender", HttpMethod.GET, FriendAPICallback);
        
        while(!friendData_CallBack)
            yield return new WaitForFixedUpdate();
    }
    
    void FriendAPICallback(FBResult result)
    {
        Debug.Log("FriendAPICallback");
        
        if (result.Error != null) // something went wrong
        {
            Debug.LogError("FriendAPICallback - Error: " + result.Error);
            friendData_Success = false;
            friendData_CallBack = true;
            
            return;
        }
        
        Debug.Log("data received: " + result.Text);
        // The friend entries sit under the response's data array; each becomes a FriendData
        // holding the name parts, id and link.
        Dictionary<string, object> FBData = Json.Deserialize(result.Text) as Dictionary<string, object>;
        List<FriendData> friendList = new List<FriendData>();
        foreach (IDictionary data in (List<object>)FBData["data"])
        {
            Debug.Log("data: " + data["name"]);
            
            FriendData fData = new FriendData();
            fData.name = (string)data["name"];
            fData.firstName = (string)data["first_name"];
            fData.lastName = (string)data["last_name"];
            fData.id = (string)data["id"];
            fData.link = (string)data["link"];
            friendList.Add(fData);
        }
        // friendData is replaced in full, and success is set before the callback flag, so the
        // waiting flow reads a finished result.
        friendData = friendList.ToArray();
        friendData_Success = true;
        friendData_CallBack = true;
    }
   
    #endregion
}
