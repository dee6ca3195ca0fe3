using UnityEngine;

/// <summary>
/// The order matters: the int value indexes bestTimes, the PlayerPrefs keys and the menu's time
/// labels.
/// </summary>
public enum Difficulty { EASY, NORMAL, HARD };

public class GameManager : ScriptableObject {
    /// <summary>
    /// The static field creates the instance up front. The getter rebuilds it when Unity reports it
    /// destroyed, because a destroyed object tests false.
    /// </summary>
    static GameManager instance = ScriptableObject.CreateInstance<GameManager>();
    Difficulty difficulty;
    float[] bestTimes;
    public bool rightHanded;

    // Constructor
    public GameManager() {
        difficulty = Difficulty.EASY;
        bestTimes = new float[3];
        rightHanded = true;
    }

    // PlayerPrefs can't be used in the constructor, so the data loads once the instance is enabled
    void OnEnable() {
        LoadData();
    }

    // Singleton
    public static GameManager Instance {
        get {
            if (!instance) instance = ScriptableObject.CreateInstance<GameManager>();
            return instance;
        }
    }

    // Access to difficulty as an int
    public int gameDifficulty {
        get {
            return (int)difficulty;
        }
        set {
            difficulty = (Difficulty)value;
        }
    }

    // Get Right-handedness
    public bool RightHanded {
        get {
            return rightHanded;
        }
        set {
            rightHanded = value;
        }
    }

    // Checks if there is playerprefs information, if not, makes it
    void LoadData() {
        // A missing key is written as 0, so later reads always find it. A time of 0 means no best
        // time has been recorded yet.
        if (PlayerPrefs.HasKey("bestTimes_EASY")) bestTimes[0] = PlayerPrefs.GetFloat("bestTimes_EASY");
        else PlayerPrefs.SetFloat("bestTimes_EASY", bestTimes[0]);

        if (PlayerPrefs.HasKey("bestTimes_NORMAL")) bestTimes[1] = PlayerPrefs.GetFloat("bestTimes_NORMAL");
        else PlayerPrefs.SetFloat("bestTimes_NORMAL", bestTimes[1]);

        if (PlayerPrefs.HasKey("bestTimes_HARD")) bestTimes[2] = PlayerPrefs.GetFloat("bestTimes_HARD");
        else PlayerPrefs.SetFloat("bestTimes_HARD", bestTimes[2]);

        Debug.Log("GameManager: data loaded");
    }

    // Save playerprefs information
    void SaveData() {
        PlayerPrefs.SetFloat("bestTimes_EASY", bestTimes[0]);
        PlayerPrefs.SetFloat("bestTimes_NORMAL", bestTimes[1]);
        PlayerPrefs.SetFloat("bestTimes_HARD", bestTimes[2]);

        Debug.Log("GameManager: data saved");
    }

    // Saves things playerprefs manually
    public void CallSaveData() {
        SaveData();
    }

    // Returns the best time
    public float GetTime() {
        return bestTimes[(int)difficulty];
    }

    // Returns best time from an specific difficulty
    public float GetTime(Difficulty difficulty) {
        return bestTimes[(int)difficulty];
    }

    // Save a new best time in the current difficulty if it surpasses the last one, then return the bool value if was saved
    public bool SetTime(float value) {
        // A stored 0 means there is no best time yet, so any first value is accepted. After that,
        // only a lower time replaces it.
        if (value < bestTimes[(int)difficulty] || bestTimes[(int)difficulty] == 0) {
            bestTimes[(int)difficulty] = value;
            SaveData();
            return true;
        }
        return false;
    }

    // Save a new best time in an specific difficulty if it surpasses the last one, then return the bool value if was saved
    public bool SetTime(Difficulty difficulty, float value) {
        // This follows the same rule but changes memory only. Call CallSaveData to write the value
        // to PlayerPrefs.
        if (value < bestTimes[(int)difficulty] || bestTimes[(int)difficulty] == 0) {
            bestTimes[(int)difficulty] = value;
            return true;
        }
        return false;
    }

    // Format a time value from seconds to MM:SS:CC
    public string FormatTime(float TimeValue, bool ShowFraction, float FractionDecimals, bool FractionMinutes = false) {
        // Zero or negative input returns this zero pattern unchanged.
        string TimeCounter = "00:00:00";
        
        if (!ShowFraction) TimeCounter = "00:00";

        if (TimeValue > 0) {
            System.TimeSpan TimeSpan = System.TimeSpan.FromSeconds(TimeValue);

            // TimeSpan.Minutes drops whole hours, so 3700 s shows as 01 minutes.
            float Minutes = TimeSpan.Minutes;
            if (Minutes > 9) {
                if (FractionMinutes) Minutes = 9;
            }
            float Seconds = TimeSpan.Seconds;
            // This gives hundredths of a second: 75.256 becomes 7525.6 % 100 = 25.6, shown as 26,
            // so the result is 01:15:26.
            float Fraction = (TimeValue * 100) % 100;
            
            // Values from 99 up are zeroed so that rounding cannot print three digits.
            if (Fraction >= 99) Fraction = 0;

            if (ShowFraction) {
                // Any other FractionDecimals value drops the leading zero, so 5 hundredths prints
                // as 5 instead of 05.
                if (FractionDecimals == 2) TimeCounter = string.Format("{0:00}:{1:00}:{2:00}", Minutes, Seconds, Fraction);
                else TimeCounter = string.Format("{0:00}:{1:00}:{2:0}", Minutes, Seconds, Fraction);
            } else TimeCounter = string.Format("{0:00}:{1:00}", Minutes, Seconds);
        }

        return TimeCounter;
    }
}// end of class
