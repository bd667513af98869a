/*
 * Serializable record of player progress (unlocked level, purchase flag, hint counts, restarts,
 * undos and total play time), with helpers that convert it to and from JSON through Unity's
 * JsonUtility, which handles its public fields.
 */
using UnityEngine;

[System.Serializable]
public class SavedGame
{
    public int UnlockedLevel;

    public int DidBuy;

    public int Hints;

    public int UsedHints;

    public int Restarts;

    public int Undos;

    public float Time;

    public SavedGame(int unlockedLevel, int didBuy, int hints, int usedHints, int restarts, int undos, float time)
    {
        UnlockedLevel = unlockedLevel;
        DidBuy = didBuy;
        Hints = hints;
        UsedHints = usedHints;
        Restarts = restarts;
        Undos = undos;
        Time = time;
    }

    public static SavedGame FromJson(string jsonString) {
        return JsonUtility.FromJson<SavedGame>(jsonString);
    }
    
    public static string ToJson(SavedGame savedGame) {
        return JsonUtility.ToJson(savedGame);
    }
}
