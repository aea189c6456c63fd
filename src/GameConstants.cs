/*
 * Keeps game-wide state in static fields, with helpers that store the ad-removal flag in
 * PlayerPrefs and clear per-run flags between plays.
 */
using UnityEngine;

public static class GameConstants {

    public static bool isGameOver = false;
    public static bool isGamePaused = false;
    public static bool isMissionFailed = false;
    public static bool isCrashed = false;
    public static bool isShowingObjective = false;
    public static int totalCoins = 0;
    public static bool isHelpImageShow = false;
    public static int mm;
    public static int totalCash;
    public static int levelNo;
    public static int firstRateUs;
    public static int alternativeRateUs;
    public static bool purchasingWeapon = false;
    public static bool isAdsEnabled = true;
    public static GameMode CurrentGameMode = GameMode.CareerMode;
    public static bool isFirstTimeRun = true;

    public static int totalLevels = 12;

    public static int ss = 20;


    public static bool isRestoreButtonDisabled() {
        // True only when both keys are stored as 1; a missing key reads as 0, so a fresh install
        // returns false.
        return PlayerPrefs.GetInt("removeads") == 1 && PlayerPrefs.GetInt("unlocked") == 1;
    }

    public static void DisableAds() {
        PlayerPrefs.SetInt("removeads", 1);
        // Writes the flag to disk at once rather than waiting for a later save.
        PlayerPrefs.Save();
        isAdsEnabled = false;
    }

    /// <summary>
    /// Clears only per-run state; cash, level number, game mode and the ad flag are kept.
    /// </summary>
    public static void Reset() {
        isGameOver = false;
        isCrashed = false;
        isGamePaused = false;
        isMissionFailed = false;
        totalCoins = 0;
    }
}
