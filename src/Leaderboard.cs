/*
 * Handles leaderboard access and the startup scene change. Start subscribes to the Play Games
 * sign-in and score events, begins sign-in, keeps this object alive across scenes and loads scene
 * 1 after four seconds. openLeaderboard submits the saved score only if it beats the last one
 * submitted and otherwise shows the leaderboards at once; when a submission succeeds, the callback
 * records the score and then shows them.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
public class Leaderboard : MonoBehaviour
{

    public string leaderboard_id;

    public string error;

    public static Leaderboard instance;
    /// <summary>
    /// Set when the player asks for the leaderboard while signed out, so that the next successful
    /// sign-in opens it. It is cleared when sign-in succeeds or fails.
    /// </summary>
    bool show_leaderboard;


    // Use this for initialization
    void Start()
    {
        try
        {
            instance = this;
            GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
            GPGManager.authenticationFailedEvent += authenticationFailedEvent;
            GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
            GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
            PlayGameServices.authenticate();
            show_leaderboard = false;
            // Starts the last submitted score at 0, so any positive score gets submitted on the
            // first open.
            if (!PlayerPrefs.HasKey("last_leader_score"))
                PlayerPrefs.SetInt("last_leader_score", 0);
            DontDestroyOnLoad(this.gameObject);
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
            Invoke("nextscene", 4f);
        }
        catch (System.Exception)
        {
            error = " leaderboard";
        }
    }
    void nextscene()
    {

        SceneManager.LoadScene(1);
    }

    public void openLeaderboard()
    {
        if (PlayGameServices.isSignedIn())
        {
            // Example: a score of 120 against a last score of 100 submits 120 and shows the board
            // in the success callback. A score of 100 against 100 skips the submission and shows
            // the board directly.
            if (PlayerPrefs.GetInt("score") > PlayerPrefs.GetInt("last_leader_score"))
            {
                PlayGameServices.submitScore(leaderboard_id, PlayerPrefs.GetInt("score"), string.Empty);
            }
            else
                PlayGameServices.showLeaderboards();

        }

        else
        {
            // Sign-in runs asynchronously; the flag tells authenticationSucceededEvent to finish
            // this request.
            show_leaderboard = true;
            PlayGameServices.authenticate();

        }

    }
    void authenticationSucceededEvent(string param)
    {
        if (show_leaderboard)
        {
            if (PlayerPrefs.GetInt("score") > PlayerPrefs.GetInt("last_leader_score"))
            {
                PlayGameServices.submitScore(leaderboard_id, PlayerPrefs.GetInt("score"), string.Empty);
            }
            else
                PlayGameServices.showLeaderboards();

            show_leaderboard = false;
        }
    }
    void authenticationFailedEvent(string error)
    {

        show_leaderboard = false;
    }
    void submitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
    {
        Debug.Log("report Score Finished Event ");
        // The score is recorded before the board is shown, so the same score is not submitted
        // again next time.
        PlayerPrefs.SetInt("last_leader_score", PlayerPrefs.GetInt("score"));
        PlayGameServices.showLeaderboards();
    }
    void submitScoreFailedEvent(string leaderboardId, string error)
    {
        Debug.Log("report Score Failed Event: " + error);
    }
}
