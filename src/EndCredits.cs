/*
 * Runs the end-credits screen. On start it fills the results texts from the string table, plays
 * the attached timeline and switches player 0 from the Default input maps to the UI maps. Each
 * frame, a Pause press quits the application.
 */
using Rewired;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class EndCredits : MonoBehaviour
{
    public Text[] creditTexts;
    public float[] creditTimings;
    public float timer;
    public int currentIndex;
    public float betweenInterval;
    public Text continueText;
    public Text resultsText, timeText, tapesText;
    public PlayableDirector playableDirector;

    void Start() {
        playableDirector = GetComponent<PlayableDirector>();
        CalculateResults();
        playableDirector.Play();

        Player player0 = ReInput.players.GetPlayer(0);
        player0.controllers.maps.SetMapsEnabled(false, "Default");
        player0.controllers.maps.SetMapsEnabled(true, "UI");
    }

    public void Update() {
        Player player0 = ReInput.players.GetPlayer(0);
        // The Pause action is read from the UI maps enabled in Start.
        if (player0.GetButtonDown("Pause")) {
            Debug.Log("Quitting");
            Application.Quit();
        }
    }

    private void CalculateResults() {
        resultsText.text = GameController.gc.strings.GetString("credits_results");
        timeText.text = GameController.gc.strings.GetString("credits_total_time");
        tapesText.text = GameController.gc.strings.GetString("credits_tapes_found");
        continueText.text = GameController.gc.strings.GetString("credits_continue");
        // The thanks line is written into slot 4, so creditTexts needs at least five entries.
        creditTexts[4].text = GameController.gc.strings.GetString("credits_thanks");

        // The total time is cut to whole seconds, then split into hours and minutes, and any
        // leftover seconds are dropped. For example, 4000 s gives 1 hour with 400 s left, then 6
        // minutes, shown as "1h6m".
        int totalTime = (int)GameController.gc.totalTimeThisGame;
        int hours = totalTime / 3600;
        totalTime %= 3600;
        int minutes = totalTime / 60;

        timeText.text += "\t" + hours + "h" + minutes + "m";
        tapesText.text += "\t" + GameController.gc.foundTapes + " / 12";

        // The 1200-second limit is 20 minutes of total play time, checked on the unrounded value.
        if (GameController.gc.totalTimeThisGame < 1200) {
            GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_SPEEDRUN_20_MINUTES);
        }

        // The extra hint is added only when fewer than all 12 tapes were found.
        if (GameController.gc.foundTapes < 12) {
            tapesText.text += "\n" + GameController.gc.strings.GetString("credits_more");
        }

    }
}
