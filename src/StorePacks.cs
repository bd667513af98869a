/*
 * Builds the hint packs offered in the store from remote config. Packs rebuilds the dictionary on
 * every read, mapping 0-based options to keys pack1 to packN; with defaults this gives pack1=20,
 * pack2=50, pack3=100.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
public class StorePacks
{

    private RemoteConfig _remoteConfig;

    public StorePacks(RemoteConfig remoteConfig)
    {
        _remoteConfig = remoteConfig;
    }

    public Dictionary<string, int> Packs {
        get { return InitializePacks(); }
    }

    private Dictionary<string, int> InitializePacks() {
        var packs = new Dictionary<string, int>();
        for (int i = 0; i < _remoteConfig.GetNumberOfHintPacks(); i++) {
            packs.Add("pack" + (i + 1), _remoteConfig.GetHintAmountPack(i));
        }
        return packs;
    }
}
