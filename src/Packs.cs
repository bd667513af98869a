/// <summary>
/// The default level packs, one LevelPack as JSON each, as JsonUtility writes it. RemoteConfig
/// registers them as defaults, so a fetched pack of the same id replaces its entry here. Pack n
/// names the levels level(10n) to level(10n+9); Resources/level_packs_n.json holds the same.
/// </summary>
public static class Packs
{
    /// <summary>
    /// packId is 0 here and matches the number in each constant's name, and each colour is an
    /// object of byte channels from 0 to 255, as in Color32.
    /// </summary>
    public const string PACK_0_JSON =
        "{\"packId\":0,\"colorPrimaryPack\":{\"r\":52,\"g\":73,\"b\":94,\"a\":255},\"colorSecundaryPack\":{\"r\":236,\"g\":240,\"b\":241,\"a\":255},\"levels\":[\"level0\",\"level1\",\"level2\",\"level3\",\"level4\",\"level5\",\"level6\",\"level7\",\"level8\",\"level9\"]}";

    /// <summary>
    /// JsonUtility matches keys to field names exactly, so keys such as colorSecundaryPack must
    /// keep this spelling to be read.
    /// </summary>
    public const string PACK_1_JSON =
        "{\"packId\":1,\"colorPrimaryPack\":{\"r\":192,\"g\":57,\"b\":43,\"a\":255},\"colorSecundaryPack\":{\"r\":253,\"g\":237,\"b\":236,\"a\":255},\"levels\":[\"level10\",\"level11\",\"level12\",\"level13\",\"level14\",\"level15\",\"level16\",\"level17\",\"level18\",\"level19\"]}";

    /// <summary>
    /// Each pack here lists ten levels, and PackSelection.Init adds up each pack's levels.Count, so
    /// pack 2's first level index is 0 + 10 + 10 = 20.
    /// </summary>
    public const string PACK_2_JSON =
        "{\"packId\":2,\"colorPrimaryPack\":{\"r\":39,\"g\":174,\"b\":96,\"a\":255},\"colorSecundaryPack\":{\"r\":233,\"g\":247,\"b\":239,\"a\":255},\"levels\":[\"level20\",\"level21\",\"level22\",\"level23\",\"level24\",\"level25\",\"level26\",\"level27\",\"level28\",\"level29\"]}";

    /// <summary>
    /// Alpha is 255 in both colours of every pack, so none of them is see-through.
    /// </summary>
    public const string PACK_3_JSON =
        "{\"packId\":3,\"colorPrimaryPack\":{\"r\":41,\"g\":128,\"b\":185,\"a\":255},\"colorSecundaryPack\":{\"r\":235,\"g\":245,\"b\":251,\"a\":255},\"levels\":[\"level30\",\"level31\",\"level32\",\"level33\",\"level34\",\"level35\",\"level36\",\"level37\",\"level38\",\"level39\"]}";

    /// <summary>
    /// This pack stays locked in the pack list while its first level index, 40, is above
    /// PlayerData.UnlockedLevel.
    /// </summary>
    public const string PACK_4_JSON =
        "{\"packId\":4,\"colorPrimaryPack\":{\"r\":142,\"g\":68,\"b\":173,\"a\":255},\"colorSecundaryPack\":{\"r\":245,\"g\":238,\"b\":248,\"a\":255},\"levels\":[\"level40\",\"level41\",\"level42\",\"level43\",\"level44\",\"level45\",\"level46\",\"level47\",\"level48\",\"level49\"]}";

    /// <summary>
    /// Quotes are escaped so each pack's whole JSON fits on one const string.
    /// </summary>
    public const string PACK_5_JSON =
        "{\"packId\":5,\"colorPrimaryPack\":{\"r\":211,\"g\":84,\"b\":0,\"a\":255},\"colorSecundaryPack\":{\"r\":254,\"g\":245,\"b\":231,\"a\":255},\"levels\":[\"level50\",\"level51\",\"level52\",\"level53\",\"level54\",\"level55\",\"level56\",\"level57\",\"level58\",\"level59\"]}";

    /// <summary>
    /// The pack at position 6 in the loader is labelled 7, since PackButton shows pack + 1.
    /// </summary>
    public const string PACK_6_JSON =
        "{\"packId\":6,\"colorPrimaryPack\":{\"r\":22,\"g\":160,\"b\":133,\"a\":255},\"colorSecundaryPack\":{\"r\":232,\"g\":248,\"b\":245,\"a\":255},\"levels\":[\"level60\",\"level61\",\"level62\",\"level63\",\"level64\",\"level65\",\"level66\",\"level67\",\"level68\",\"level69\"]}";

    /// <summary>
    /// Changing a level name here alone leaves Resources/level_packs_7.json out of step with this
    /// default.
    /// </summary>
    public const string PACK_7_JSON =
        "{\"packId\":7,\"colorPrimaryPack\":{\"r\":44,\"g\":62,\"b\":80,\"a\":255},\"colorSecundaryPack\":{\"r\":241,\"g\":196,\"b\":15,\"a\":255},\"levels\":[\"level70\",\"level71\",\"level72\",\"level73\",\"level74\",\"level75\",\"level76\",\"level77\",\"level78\",\"level79\"]}";

    /// <summary>
    /// Adding a level to a pack moves the first level index of every later pack, since
    /// PackSelection sums the counts of the packs before it.
    /// </summary>
    public const string PACK_8_JSON =
        "{\"packId\":8,\"colorPrimaryPack\":{\"r\":183,\"g\":28,\"b\":28,\"a\":255},\"colorSecundaryPack\":{\"r\":255,\"g\":235,\"b\":59,\"a\":255},\"levels\":[\"level80\",\"level81\",\"level82\",\"level83\",\"level84\",\"level85\",\"level86\",\"level87\",\"level88\",\"level89\"]}";

    /// <summary>
    /// If these ten packs are all the loader counts, the last index is 99, and PlayerData.MaxLevel
    /// is 100 - 1 = 99.
    /// </summary>
    public const string PACK_9_JSON =
        "{\"packId\":9,\"colorPrimaryPack\":{\"r\":0,\"g\":77,\"b\":64,\"a\":255},\"colorSecundaryPack\":{\"r\":178,\"g\":223,\"b\":219,\"a\":255},\"levels\":[\"level90\",\"level91\",\"level92\",\"level93\",\"level94\",\"level95\",\"level96\",\"level97\",\"level98\",\"level99\"]}";
}
