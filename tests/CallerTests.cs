/*
 * Drives game classes through their public calls and checks what comes back. The geometry tests
 * build RangeElement and Goal values on plain coordinates. The saved-game test writes a SavedGame
 * to JSON and reads it back. The store test points FirebaseRemoteConfig at a file in a fresh
 * temporary folder and resets the config before and after. The progress test changes PlayerData in
 * one ExampleRun, saves PlayerPrefs, starts the game scene again and reads the values back.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using UnityEngine;
using Xunit;

/// <summary>
/// The callers' jobs: line geometry, the saved game's JSON, the store's pack amounts and the
/// player's progress from one start to the next.
/// </summary>
public class CallerTests
{
    [Fact]
    public void RangeElementListsTheCellsUpToAnInlineTargetAndRefusesOthers()
    {
        var element = new RangeElement(new Vector2(2, 2), 3);

        // From (2,2) toward (2,5), the cells start one step past the element and end on the
        // target. The z of 7 in the Vector3 does not change the list.
        Assert.Equal(new List<Vector2> { new Vector2(2, 3), new Vector2(2, 4), new Vector2(2, 5) },
            element.GetAllElementsInBetween(new Vector3(2, 5, 7)));
        // Toward (0,2) only two cells come back, nearer first, though the value is 3: the list
        // stops at the target.
        Assert.Equal(new List<Vector2> { new Vector2(1, 2), new Vector2(0, 2) },
            element.GetAllElementsInBetween(new Vector2(0, 2)));
        // The element's own cell and the diagonal (3,3) both throw UnityException.
        Assert.Throws<UnityException>(() => element.GetAllElementsInBetween(new Vector2(2, 2)));
        Assert.Throws<UnityException>(() => element.GetAllElementsInBetween(new Vector2(3, 3)));
    }

    [Fact]
    public void RangeElementAndGoalTellWhereAnElementLies()
    {
        var element = new RangeElement(new Vector2(2, 2), 1);
        var right = new RangeElement(new Vector2(5, 2), 1);
        var diagonal = new RangeElement(new Vector2(4, 4), 1);

        Assert.True(right.IsInlineToRightOf(element) && element.IsInlineToLeftOf(right));
        Assert.True(new RangeElement(new Vector2(2, 6), 1).IsInlineAbove(element));
        Assert.True(element.IsInline(right) && element.IsInline(element.position));
        Assert.True(element.IsNotInline(diagonal));
        // A null element counts as neither inline nor not inline, so neither check is simply the
        // negation of the other.
        Assert.False(element.IsNotInline(null) || element.IsInlineBelow((RangeElement)null));

        var goal = new Goal(new Vector2(2, 0));
        // The goal at (2,0) shares x with the element at (2,2) and has the smaller y, which counts
        // as below.
        Assert.True(goal.IsInline(element) && goal.IsInlineBelow(element));
        Assert.False(goal.IsInlineAbove(element) || goal.IsInline(null) || goal.IsNotInline(null));
        Assert.True(goal.IsNotInline(diagonal));
    }

    [Fact]
    public void SavedGameReadsBackWhatWasWritten()
    {
        var saved = new SavedGame(41, 1, 12, 3, 7, 9, 125.5f);

        SavedGame read = SavedGame.FromJson(SavedGame.ToJson(saved));

        // 125.5 is exact as a float, so comparing the boxed values needs no tolerance.
        Assert.Equal(new object[] { 41, 1, 12, 3, 7, 9, 125.5f },
            new object[] { read.UnlockedLevel, read.DidBuy, read.Hints, read.UsedHints, read.Restarts, read.Undos, read.Time });
    }

    [Fact]
    public async Task StorePacksFollowTheRemoteConfig()
    {
        string folder = Path.Combine(Path.GetTempPath(), "store-packs-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        FirebaseRemoteConfig.Reset();
        FirebaseRemoteConfig.ConfigFilePath = Path.Combine(folder, "remote-config.json");
        var storePacks = new StorePacks(new RemoteConfig(new Analytics()));

        Assert.Equal(new Dictionary<string, int> { { "pack1", 20 }, { "pack2", 50 }, { "pack3", 100 } }, storePacks.Packs);

        // An option count of 2 cuts the defaults to two packs, and price key 1 replaces pack2's
        // amount with 75.
        File.WriteAllText(FirebaseRemoteConfig.ConfigFilePath, "{\"hint_iap_otions\": 2, \"hint_amount_price_1\": 75}");
        await FirebaseRemoteConfig.FetchAsync();
        FirebaseRemoteConfig.ActivateFetched();

        // The same StorePacks now gives the new amounts, so Packs is not fixed when the object is
        // built.
        Assert.Equal(new Dictionary<string, int> { { "pack1", 20 }, { "pack2", 75 } }, storePacks.Packs);
        FirebaseRemoteConfig.Reset();
        Directory.Delete(folder, true);
    }

    [Fact]
    public void PlayerProgressLastsFromOneStartToTheNext()
    {
        using (var run = new ExampleRun("game"))
        {
            PlayerData playerData = GameManager.instance.playerData;
            // A fresh run starts with 5 hints.
            Assert.Equal(5, playerData.Hints);
            playerData.UnlockedLevel = 12;
            playerData.Hints = 3;
            playerData.Time = 90.5f;
            PlayerPrefs.Save();

            run.Start("game");

            playerData = GameManager.instance.playerData;
            Assert.Equal(12, playerData.UnlockedLevel);
            Assert.Equal(3, playerData.Hints);
            Assert.Equal(90.5f, playerData.Time);
            // The test never sets MaxLevel, so 99 comes from the game's own data.
            Assert.Equal(99, playerData.MaxLevel);
            run.AssertNoErrors();
        }
    }
}
