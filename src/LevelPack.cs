/*
 * Serializable shape of one pack's JSON: its id, two pack colours and its level resource names.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelPack
{
    public int packId;

    public Color32 colorPrimaryPack;
    public Color32 colorSecundaryPack;

    public List<string> levels = new List<string>();
}
