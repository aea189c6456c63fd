/*
 * Runs a level's countdown and lives. Start sets the time limit and life count from the level
 * number stored in PlayerPrefs. Update counts the time down each frame and shows it, and the
 * static ConsumeLife lets other code take a life. When either time or lives run out, Update flags
 * game over and loads the GameOver scene a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTimeAndLife : MonoBehaviour {
    private float levelTime;
    private float hours;
    private float minutes;
    private float seconds;
    private float milliseconds;
    public GameObject timebar;
    public GameObject lifebar;

    private Text textTime;
    /// <summary>
    /// Static so that ConsumeLife can use it; it is assigned in Start.
    /// </summary>
    static private Text textLife;
    private int levelNumber;
    /// <summary>
    /// Shared by every instance and kept across scenes until setLevelValues overwrites it.
    /// </summary>
    static private int lifes = 0;

    public static AudioSource audioSource;

    void Start() {
        textTime = timebar.GetComponentInChildren<Text>();
        textLife = lifebar.GetComponentInChildren<Text>();
        setLevelValues();
    }

    void Update() {
        milliseconds = Time.time;
        levelTime -= Time.deltaTime;
        calculateTimeValues();
        string displayText = string.Empty;
        // hours and minutes hold fractional totals rather than clock parts. For 125 seconds left,
        // minutes is about 2.08, hours about 0.03 and seconds 5, so the text reads "2:5".
        if (hours > 1) displayText += (int)hours + ":";
        if (minutes > 1) displayText += (int)minutes + ":";
        displayText += (int)seconds;

        textTime.text = displayText;
        if (lifes <= 0 || levelTime <= 0) {
            PlayerPrefs.SetString("GameOver", "GameOver");
            timebar.transform.gameObject.SetActive(false);
            // The check keeps the one-second delay from being rescheduled on every frame while the
            // condition holds.
            if (!IsInvoking("callGameOver")) Invoke("callGameOver", 1f);
        }

    }

    void callGameOver() {
        Application.LoadLevel("GameOver");
    }

    static public void ConsumeLife() {
        lifes--;
        textLife.text = lifes.ToString();
    }

    private void calculateTimeValues() {
        minutes = (levelTime / 60);
        hours = (minutes / 60);
        seconds = levelTime % 60;

    }

    void setLevelValues() {
        // A value outside 0 to 10 matches no case, which leaves levelTime at 0, so the first
        // Update ends the level.
        levelNumber = PlayerPrefs.GetInt("Level");
        switch (levelNumber) {
            case 0:
                levelTime = 10f;
                lifes = 5;
                break;
            case 1:
                levelTime = 300f;
                lifes = 5;
                break;
            case 2:
                levelTime = 300f;
                lifes = 5;

                break;
            case 3:
                levelTime = 300f;
                lifes = 5;
                break;
            case 4:
                levelTime = 480f;
                lifes = 4;
                break;
            case 5:
                levelTime = 480f;
                lifes = 5;
                break;
            case 6:
                levelTime = 480f;
                lifes = 4;
                break;
            case 7:
                levelTime = 480f;
                lifes = 5;
                break;
            case 8:
                levelTime = 600f;
                lifes = 4;
                break;
            case 9:
                levelTime = 600f;
                lifes = 4;
                break;
            case 10:
                levelTime = 600f;
                lifes = 3;
                break;
        }
        textTime.text = levelTime.ToString();
    }
}
