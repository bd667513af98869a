/*
 * Counts hint requests per level index from 0 to 99; the first call for a level returns 1.
 */
using UnityEngine;

public class HintManager
{
    public int[] hintsPersistance = new int[100];
    public HintManager() { }

    public int GetHintPersistance(int currentLevel) {
        return ++hintsPersistance[currentLevel];
    }
}
