/*
 * Plays the game scene through ExampleRun commands and simulated waits. Results are read from the
 * printed board and ui, from GameManager.instance fields and player data, and from files in the
 * run's folders. Saved progress, remote config values, cloud saves and edited level files are
 * written by a beforeStart action before the scene is built. Solve turns a level's recorded
 * solution file into tap, swipe and wait commands, which lets tests finish levels. Every test ends
 * by asserting that no errors were logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The game's jobs, each played from the start through the example host's commands.
/// </summary>
public class GameJobsTests
{
    /// <summary>
    /// This is read on every use, so after run.Start or a rebuilt scene it returns whatever
    /// GameManager.instance is at that moment.
    /// </summary>
    static GameManager Game
    {
        get { return GameManager.instance; }
    }

    // A player's saved progress, written before the game starts.
    static Action<string> Prefs(string json)
    {
        // The returned action writes the JSON to playerprefs.json in the folder it receives, which
        // is the run's persistent data path.
        return folder => File.WriteAllText(Path.Combine(folder, "playerprefs.json"), json);
    }

    static Action<string> AtLevel(int level)
    {
        // Sets the current and unlocked level to the same index, so Play opens that level. Indexes
        // start at 0, so AtLevel(2) is displayed as level 3.
        return Prefs("{\"CurrentLevel\": " + level + ", \"UnlockedLevel\": " + level + "}");
    }

    // The commands that play a level's recorded solution: select the piece, then swipe (or, where a
    // swipe would end off the board, tap just beyond the piece).
    static string[] Solve(ExampleRun run, int level)
    {
        var commands = new List<string>();
        // The solution is read from the run's copied Resources. If the level has no solution file,
        // ReadAllText throws.
        Solution solution = JsonUtility.FromJson<Solution>(File.ReadAllText(run.DataFile("level" + level + "Solution.json")));
        foreach (SolutionStep step in solution.solution)
        {
            // Positions and directions are truncated to whole cells.
            int x = (int)step.rangeElements.position.x, y = (int)step.rangeElements.position.y;
            int dx = (int)step.direction.x, dy = (int)step.direction.y;
            // The x direction is checked first, and a zero direction gives "down".
            string name = dx > 0 ? "right" : dx < 0 ? "left" : dy > 0 ? "up" : "down";
            commands.Add("tap " + x + " " + y);
            commands.Add("wait 0.5");
            // If two cells along the direction would land at -1 or below, the swipe would end off
            // the board, so the command taps 0.8 cells past the piece instead. For example, a
            // piece at (0,4) moving left gives x+2dx=-2, so the tap goes to (-0.8, 4). Only the
            // low edges are checked.
            commands.Add(x + 2 * dx <= -1 || y + 2 * dy <= -1 ? "tap " + (x + 0.8f * dx) + " " + (y + 0.8f * dy) : "swipe " + x + " " + y + " " + name);
            commands.Add("wait 1.5");
        }
        return commands.ToArray();
    }

    static string Play(ExampleRun run)
    {
        // Starts the unlocked level from the menu and waits three seconds for the board to be
        // built before printing it.
        return run.Do("press GameManager PlayUnlockedLevelButton", "wait 3", "board");
    }

    static string Row(string board, int y)
    {
        string[] rows = board.TrimEnd('\n').Split('\n');
        return rows[rows.Length - 1 - y];
    }

    [Fact]
    public void Menu_ShowsProgressHintsAndStoreInFirstPackColours()
    {
        using (var run = new ExampleRun("game"))
        {
            string ui = run.Do("ui");
            // Pack 0's primary colour is read from the loader, not fixed in the test. Each channel
            // is formatted as two uppercase hex digits to match the ui text.
            Color32 primary = Game.levelPackLoader.colorPrimaryPack[0];
            Assert.Contains("screen: menu", ui);
            // The newline stops this from matching a longer number such as 10.
            Assert.Contains("NumberOfLevelMenu: 1\n", ui);
            Assert.Contains("primary #" + primary.r.ToString("X2") + primary.g.ToString("X2") + primary.b.ToString("X2"), ui);
            Assert.Contains("ProgressBarFill: image #ECF0F1, fill 0.01\n", ui);
            // A player with no saved prefs has five hints, and the store labels show the pack and
            // ad amounts.
            Assert.Equal("HINT(5)", Game.hintText.text);
            Assert.Equal("20 HINTS", Game.nHintsPack1.text);
            Assert.Equal("5 HINTS", Game.nHintsAd.text);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Play_BuildsUnlockedLevelWithTutorial_Select_TogglesPreview()
    {
        using (var run = new ExampleRun("game"))
        {
            // With no saved progress, Play opens index 0. It shows the 1 at (3,3) beside the goal.
            string board = Play(run);
            Assert.Equal(" . . . 1 G . .", Row(board, 3));
            Assert.Contains("Tutorial1: TAP THE SQUARE", run.Do("ui"));
            // There are 49 background objects, one for each cell of the 7 by 7 board.
            Assert.Equal(49, Game.backgroundElementManager.backgroundElementGameObjects.Count);
            Assert.Equal("1", Game.levelText.text);

            // Selecting the 1 marks the free cell to its left and the one above it with o. The
            // tutorial moves to its second step.
            board = run.Do("tap 3 3", "wait 0.5", "board");
            Assert.Equal(" . . o 1 G . .", Row(board, 3));
            Assert.Equal(" . . . o . . .", Row(board, 4));
            Assert.Contains("Tutorial2:", run.Do("ui"));
            // Tapping the selected piece again clears every preview mark.
            Assert.DoesNotContain(" o", run.Do("tap 3 3", "wait 0.5", "board"));

            // The second level's tutorial starts on the first tap on its board.
            run.Do("tap 3 3", "swipe 3 3 right", "wait 4");
            Assert.DoesNotContain("Tutorial1", run.Do("ui"));
            // A tap on the empty corner (0,0) is enough to bring the tutorial back. The level text
            // reads 2.
            string ui = run.Do("tap 0 0", "wait 1", "ui");
            Assert.Contains("Tutorial1: TAP THE SQUARE", ui);
            Assert.Contains("Text: 2", ui);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Extend_FillsFreeCellsPassingTakenOnesAndStopsAtEdge()
    {
        using (var run = new ExampleRun("game", AtLevel(5)))
        {
            Play(run);
            // Level 6: a 2 at (1, 4), a 3 at (4, 3), the goal at (1, 1).
            Assert.Equal(" . # # # # . .", Row(run.Do("tap 4 3", "wait 0.5", "tap 3 3", "wait 1.5", "board"), 3));
            // Restart restores the level first. The 2 at (1,4) is then moved toward x=0.2, and
            // only one cell fits before the left edge.
            string board = run.Do("press GameManager ButtonRestartLevel", "wait 2", "tap 1 4", "wait 0.5", "tap 0.2 4", "wait 1.5", "board");
            Assert.Equal(" # # . . . . .", Row(board, 4));
            // The 3 is untouched by the other piece's move.
            Assert.Equal(" . . . . 3 . .", Row(board, 3));
            // Swiping the 3 up fills column 4 from row 4 up to row 6, the top row. The # cells
            // from the earlier move stay in row 4.
            board = run.Do("tap 4 3", "wait 0.5", "swipe 4 3 up", "wait 1.5", "board");
            Assert.Equal(" # # . . # . .", Row(board, 4));
            Assert.Equal(" . . . . # . .", Row(board, 6));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Warp_LineWrapsToTheOtherSide()
    {
        using (var run = new ExampleRun("game", AtLevel(28)))
        {
            // The level at index 28 has a warp in row 4.
            string before = Play(run);
            Assert.Contains("w", Row(before, 4));
            // Selecting the warp at (0,4) and tapping just left of the board moves it left, off
            // the edge.
            string board = run.Do("tap 0 4", "wait 0.5", "tap -0.8 4", "wait 2", "board");
            // Dimension 0 of the board is its width in cells.
            int width = Game.board.GetLength(0);
            // With two characters per cell, Substring(2*(width-1)) starts at the last cell. For
            // width 7 that is index 12, and the cell must read as filled.
            Assert.Equal(" #", Row(board, 4).Substring(2 * (width - 1)));
            run.AssertNoErrors();
        }
        // A row with fewer free cells than the range: the preview and the move fill them all, once.
        Action<string> crowded = folder =>
        {
            // The prefs are written first, and then level 28's file in the copied resources is
            // replaced.
            AtLevel(28)(folder);
            // The new level is 8 by 8. It has 1s at x=1 to x=5 on row 4, the goal at (6,1) and a
            // range-3 warp at (0,4). Wrapping left from x=0 therefore finds only x=7 and x=6 free
            // in that row.
            File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "level28.txt"), "{\"rows\":8,\"columns\":8,\"rangeElements\":["
                + string.Join(",", Enumerable.Range(1, 5).Select(x => "{\"position\":{\"x\":" + x + ",\"y\":4},\"range\":1}"))
                + "],\"goals\":[{\"position\":{\"x\":6,\"y\":1}}],\"warpElements\":[{\"position\":{\"x\":0,\"y\":4},\"range\":3}]}");
        };
        using (var run = new ExampleRun("game", crowded))
        {
            Play(run);
            // The preview marks only the two free cells, and the warp prints as w3.
            Assert.Equal("w3 1 1 1 1 1 o o", Row(run.Do("tap 0 4", "wait 0.5", "board"), 4));
            // The move fills the warp cell and the two free cells once each, and input is enabled
            // again afterwards.
            Assert.Equal(" # 1 1 1 1 1 # #", Row(run.Do("tap -0.8 4", "wait 2", "board"), 4));
            Assert.True(Game.inputHandler.inputEnabled);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Finish_LoadsNextLevelSavesLogsAndShowsAdsFromLevelFive()
    {
        Action<string> setup = folder =>
        {
            AtLevel(4)(folder);
            // The remote config file sets ad_interval_secs to 0.
            File.WriteAllText(Path.Combine(folder, "remote-config.json"), "{\"ad_interval_secs\": 0}");
        };
        using (var run = new ExampleRun("game", setup))
        {
            // Waits up to 2000 ms for the fetched interval to read 0. The result is not asserted,
            // so a timeout does not fail the test here.
            SpinWait.SpinUntil(() => Game._remoteConfig.GetAdIntervalInSecs() == 0, 2000);
            Play(run);
            // The run signs in to Play Games before the level is finished. After the finish, the
            // test checks for the save file under savedgames.
            run.Do("press GameManager LoginPlayServices");
            // Plays the recorded solution for index 4.
            run.Do(Solve(run, 4));
            string board = run.Do("wait 3", "board");
            // Finishing index 4 unlocks index 5, and the prefs file on disk holds the new value.
            Assert.Equal(5, Game.playerData.UnlockedLevel);
            Assert.Contains("\"UnlockedLevel\": 5", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savedgames", "zhed_progress_save")));
            Assert.Contains(Firebase.Analytics.FirebaseAnalytics.LoggedEvents, e => e.Contains("level_finish"));
            // No ad is shown after finishing index 4.
            Assert.DoesNotContain(Debug.Messages, m => m.Contains("Ads: video shown"));
            // The next level, index 5, is built with a 2 at (1,4).
            Assert.Equal(" . 2 . . . . .", Row(board, 4));

            run.Do(Solve(run, 5));
            run.Do("wait 3");
            // Finishing index 5 logs that an ad video was shown.
            Assert.Contains(Debug.Messages, m => m.Contains("Ads: video shown"));
            Assert.Equal(6, Game.playerData.UnlockedLevel);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void LastLevel_PlaysEndShowsWinningThenMenu()
    {
        using (var run = new ExampleRun("game", AtLevel(99)))
        {
            Play(run);
            // Solving index 99 shows the Winning screen briefly. About 2.5 seconds later the menu
            // is back.
            run.Do(Solve(run, 99));
            Assert.Contains("Winning:", run.Do("wait 0.5", "ui"));
            string ui = run.Do("wait 2", "ui");
            Assert.DoesNotContain("Winning:", ui);
            Assert.Contains("NumberOfLevelMenu:", ui);
            Assert.True(Game.objectFromMenu.activeSelf);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void UndoRestartAndHome()
    {
        using (var run = new ExampleRun("game", AtLevel(5)))
        {
            string start = Play(run);
            // Undo before any move leaves the board unchanged and is not counted in Undos.
            Assert.Equal(start, run.Do("press GameManager ButtonDoUndo", "wait 1", "board"));
            Assert.Equal(0, Game.playerData.Undos);
            string moved = run.Do("tap 1 4", "wait 0.5", "swipe 1 4 right", "wait 1.5", "board");
            Assert.NotEqual(start, moved);
            Assert.Equal(start, run.Do("press GameManager ButtonDoUndo", "wait 1", "board"));
            // Undo after one move restores the start board and counts one undo.
            Assert.Equal(1, Game.playerData.Undos);

            run.Do("tap 1 4", "wait 0.5", "swipe 1 4 right", "wait 1.5");
            // Restart after a move restores the start board and counts one restart.
            Assert.Equal(start, run.Do("press GameManager ButtonRestartLevel", "wait 2", "board"));
            Assert.Equal(1, Game.playerData.Restarts);

            string ui = run.Do("press GameManager ButtonHome", "wait 1", "ui");
            Assert.Contains("screen: menu", ui);
            // The menu shows 6 for unlocked index 5.
            Assert.Contains("NumberOfLevelMenu: 6", ui);
            // The waits in this test add up to 12 seconds of play time.
            Assert.True(Game.playerData.Time > 5);
            Assert.False(Game.objectsFromLevel[0].activeSelf);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Arrows_MoveBetweenLevelZeroAndUnlockedLevelAndHideAtTheEnds()
    {
        using (var run = new ExampleRun("game", AtLevel(2)))
        {
            Play(run);
            string ui = run.Do("ui");
            // At unlocked index 2 only the back arrow shows, because no later level is open.
            Assert.Contains("BackArrow: image", ui);
            Assert.DoesNotContain("NextArrow", ui);
            // Two steps back reach index 0, shown as 1, where the back arrow hides and the next
            // arrow shows.
            run.Do("press GameManager ButtonBackLevel", "wait 2", "press GameManager ButtonBackLevel", "wait 2");
            Assert.Equal("1", Game.levelText.text);
            Assert.False(Game.backArrow.activeSelf);
            Assert.True(Game.nextArrow.activeSelf);
            Assert.Equal(" . . . 1 G . .", Row(run.Do("board"), 3));
            // Two steps forward reach index 2, shown as 3, which is the unlocked level, so the
            // next arrow hides.
            run.Do("press GameManager ButtonNextLevel", "wait 2", "press GameManager ButtonNextLevel", "wait 2");
            Assert.Equal("3", Game.levelText.text);
            Assert.False(Game.nextArrow.activeSelf);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Hint_PlaysNextMovesAndSpendsOne_WithNoneLeftOpensStore()
    {
        using (var run = new ExampleRun("game", AtLevel(5)))
        {
            string start = Play(run);
            // LoadStepSolution plays one hint move. Hints go from 5 to 4 and UsedHints goes to 1.
            string board = run.Do("press GameManager LoadStepSolution", "wait 3", "board");
            Assert.NotEqual(start, board);
            Assert.Equal(4, Game.playerData.Hints);
            Assert.Equal(1, Game.playerData.UsedHints);
            Assert.Contains("HintText: HINT(4)", run.Do("ui"));
            run.AssertNoErrors();
        }
        // With zero hints saved, the hint button opens the store, the board stays as it was and
        // Hints stays 0.
        using (var run = new ExampleRun("game", Prefs("{\"CurrentLevel\": 5, \"UnlockedLevel\": 5, \"Hints\": 0}")))
        {
            string start = Play(run);
            Assert.Contains("screen: store", run.Do("press GameManager LoadStepSolution", "wait 1", "ui"));
            Assert.Equal(start, run.Do("board"));
            Assert.Equal(0, Game.playerData.Hints);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Store_OpensWithPacksAndCloses_WithoutConnectionShowsNoConnection()
    {
        using (var run = new ExampleRun("game"))
        {
            // The store lists pack 2's 50 hints and the player's own 5 hints.
            string ui = run.Do("press GameManager OpenPanelBuy", "wait 1", "ui");
            Assert.Contains("screen: store", ui);
            Assert.Contains("HintsPack2: 50 HINTS", ui);
            Assert.Contains("NumberOfHintsOnStore: 5 HINTS.", ui);
            ui = run.Do("press GameManager ClosePanelBuy", "wait 1", "ui");
            Assert.Contains("screen: menu", ui);
            Assert.DoesNotContain("HintsPack2", ui);
            // With the network off, opening the store only shows NO CONNECTION, and the buy panel
            // stays closed.
            ui = run.Do("network off", "press GameManager OpenPanelBuy", "wait 0.5", "ui");
            Assert.Contains("HintAlertText: NO CONNECTION", ui);
            Assert.Contains("screen: menu", ui);
            Assert.False(Game.panelBuy.activeSelf);
            // Once the network is back on, the store opens again.
            Assert.Contains("screen: store", run.Do("network on", "wait 2", "press GameManager OpenPanelBuy", "wait 0.5", "ui"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Buy_DeclinedAddsNothing_AllowedAddsPackHints()
    {
        using (var run = new ExampleRun("game"))
        {
            // Before AllowPurchases is set, buying pack 1 leaves Hints at 5 and DidBuy at 0.
            run.Do("press GameManager OpenPanelBuy", "press GameManager BuyPack1", "wait 1");
            Assert.Equal(5, Game.playerData.Hints);
            Assert.Equal(0, Game.playerData.DidBuy);
            TestStore.AllowPurchases = true;
            string ui = run.Do("press GameManager BuyPack2", "wait 0.5", "ui");
            // With purchases allowed, pack 2 adds 50 hints, so 5 + 50 gives 55, and DidBuy becomes
            // 1.
            Assert.Equal(55, Game.playerData.Hints);
            Assert.Equal(1, Game.playerData.DidBuy);
            Assert.Contains("HintAlertText: YOU RECEIVED 50 HINTS!", ui);
            Assert.Contains("NumberOfHintsOnStore: 55 HINTS.", ui);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void AdForHints_FinishedAddsRemoteAmount_SkippedOrFailedAddNothing()
    {
        using (var run = new ExampleRun("game"))
        {
            // A finished ad adds the ad amount, so 5 + 5 gives 10.
            string ui = run.Do("press GameManager WatchAdHint", "wait 0.5", "ui");
            Assert.Equal(10, Game.playerData.Hints);
            Assert.Contains("HintAlertText: YOU RECEIVED 5 HINTS!", ui);
            Advertisement.NextResult = ShowResult.Skipped;
            // A skipped ad adds nothing.
            run.Do("wait 3", "press GameManager WatchAdHint", "wait 0.5");
            Advertisement.NextResult = ShowResult.Failed;
            // A failed ad also adds nothing and shows no alert.
            ui = run.Do("press GameManager WatchAdHint", "wait 0.5", "ui");
            Assert.Equal(10, Game.playerData.Hints);
            Assert.DoesNotContain("HintAlertText", ui);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Sound_ToggleMutesAndUnmutesAndIsKept()
    {
        using (var run = new ExampleRun("game"))
        {
            // ManageSound sets both audio sources to volume 0 and switches the toggle to the
            // soundOff sprite.
            run.Do("press GameManager ManageSound");
            Assert.Equal(0f, Game.soundManager.audioSource.volume);
            Assert.Equal(0f, Game.soundManager.sounds.volume);
            Assert.Same(Game.soundOff, Game.toggleSound.sprite);
            // Saving PlayerPrefs lets the mute survive a fresh Start over the same files.
            PlayerPrefs.Save();
            run.Start("game");
            Assert.Equal(0f, Game.soundManager.audioSource.volume);
            Assert.Same(Game.soundOff, Game.toggleSound.sprite);
            run.Do("press GameManager ManageSound");
            // The second toggle sets the volume back to 1, shows the soundOn sprite and stores
            // Sound as 1.
            Assert.Equal(1f, Game.soundManager.sounds.volume);
            Assert.Same(Game.soundOn, Game.toggleSound.sprite);
            Assert.Equal(1, Game.playerData.Sound);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void LevelSelection_LocksPacksAndLevels_PlaysUnlockedLevel_BackSteps()
    {
        using (var run = new ExampleRun("game", AtLevel(2)))
        {
            string ui = run.Do("press GameManager LevelSelection", "wait 1", "ui");
            Assert.Contains("screen: packSelection", ui);
            // At unlocked index 2 only pack 1 is open.
            Assert.False(GameObject.Find("Pack1").GetComponent<PackButton>().locked);
            Assert.True(GameObject.Find("Pack2").GetComponent<PackButton>().locked);
            // Clicking the locked pack 2 creates no level buttons.
            run.Do("press Pack2 Click", "wait 1");
            Assert.Null(GameObject.Find("Level11"));
            ui = run.Do("press Pack1 Click", "wait 1", "ui");
            Assert.Contains("screen: levelSelection", ui);
            // Level3, which is index 2, is open. Level4 is locked and tinted 120,120,120.
            Assert.False(GameObject.Find("Level3").GetComponent<LevelButton>().locked);
            Assert.True(GameObject.Find("Level4").GetComponent<LevelButton>().locked);
            Assert.Equal(new Color32(120, 120, 120, 255), (Color32)GameObject.Find("Level4").GetComponent<UnityEngine.UI.Image>().color);

            // PackBack steps back one screen at a time. From level selection it returns to pack
            // selection and removes the level buttons, and a second press returns to the menu.
            Assert.Contains("screen: packSelection", run.Do("press GameManager PackBack", "wait 1", "ui"));
            Assert.NotNull(GameObject.Find("Pack1"));
            Assert.Null(GameObject.Find("Level1"));
            Assert.Contains("screen: menu", run.Do("press GameManager PackBack", "wait 1", "ui"));

            // Clicking the locked Level4 starts nothing, so the board stays null.
            run.Do("press GameManager LevelSelection", "wait 1", "press Pack1 Click", "wait 1", "press Level4 Click", "wait 1");
            Assert.Null(Game.board);
            // The Level2 button opens index 1, whose 2 sits at (2,3).
            string board = run.Do("press Level2 Click", "wait 3", "board");
            Assert.Equal(" . . 2 . G . .", Row(board, 3));
            Assert.Equal(1, Game.playerData.CurrentLevel);
            run.AssertNoErrors();
        }
    }

    static string[] Konami(string digits)
    {
        // Maps digit d to a tap at x=2d-1 on row -1, below the board. So 1 gives x=1, 2 gives x=3
        // and 3 gives x=5.
        return digits.Select(d => "tap " + (2 * (d - '0') - 1) + " -1").ToArray();
    }

    [Fact]
    public void Konami_RightOrderUnlocksLevel97_OtherOrdersDoNot()
    {
        using (var run = new ExampleRun("game"))
        {
            // A wrong order of nine taps leaves UnlockedLevel at 0.
            run.Do(Konami("123123123"));
            Assert.Equal(0, Game.playerData.UnlockedLevel);
            // One wrong tap, then the right order at once: the last nine taps still match.
            run.Do(Konami("3"));
            // The right order sets UnlockedLevel to 97, and the menu then shows 98.
            run.Do(Konami("132122331"));
            Assert.Equal(97, Game.playerData.UnlockedLevel);
            Assert.Contains("NumberOfLevelMenu: 98", run.Do("ui"));
            run.AssertNoErrors();
        }
    }

    static void WriteCloudSave(string folder, SavedGame save)
    {
        // Writes the save as UTF-8 JSON at savedgames/zhed_progress_save. That is the same file
        // the finish test finds after a level is finished.
        Directory.CreateDirectory(Path.Combine(folder, "savedgames"));
        File.WriteAllBytes(Path.Combine(folder, "savedgames", "zhed_progress_save"), Encoding.UTF8.GetBytes(SavedGame.ToJson(save)));
    }

    [Fact]
    public void PlayServices_SignInRestoresCloudSaveUnlessBehind_PickerPicksIt()
    {
        // Going by the assertions below, this save holds UnlockedLevel 20 and 9 hints.
        Action<string> ahead = folder => WriteCloudSave(folder, new SavedGame(20, 0, 9, 1, 2, 3, 60f));
        using (var run = new ExampleRun("game", ahead))
        {
            // Sign-in restores the cloud save, and the menu shows 21.
            string ui = run.Do("press GameManager LoginPlayServices", "wait 0.5", "ui");
            Assert.Equal(20, Game.playerData.UnlockedLevel);
            Assert.Equal(9, Game.playerData.Hints);
            Assert.Contains("NumberOfLevelMenu: 21", ui);
            // With a save present, the picker logs the selected save's name.
            GPG_CloudSaveSystem.Instance.showUI();
            Assert.Contains(Debug.Messages, m => m.Contains("SavedGameSelected zhed_progress_save"));
            // With no save to pick the player closes the picker, and it stays closed.
            Directory.Delete(Path.Combine(Application.persistentDataPath, "savedgames"), true);
            GPG_CloudSaveSystem.Instance.showUI();
            Assert.Contains(Debug.Messages, m => m.Contains("UserClosedUI"));
            Assert.DoesNotContain(Debug.Messages, m => m.Contains("left open"));
            run.AssertNoErrors();
        }
        Action<string> behind = folder =>
        {
            // Local progress at 30 is ahead of the cloud save's 20. Sign-in keeps the local
            // values, including the default 5 hints, and logs that restoring failed.
            AtLevel(30)(folder);
            WriteCloudSave(folder, new SavedGame(20, 0, 9, 1, 2, 3, 60f));
        };
        using (var run = new ExampleRun("game", behind))
        {
            run.Do("press GameManager LoginPlayServices", "wait 0.5");
            Assert.Equal(30, Game.playerData.UnlockedLevel);
            Assert.Equal(5, Game.playerData.Hints);
            Assert.Contains(Debug.Messages, m => m.Contains("Could not restore saved game"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void Credits_ShowOverMenuAndEndWithAnimationOrTap()
    {
        using (var run = new ExampleRun("game"))
        {
            // While the credits run, the menu is hidden. After about 1.5 seconds the credits end
            // on their own and the menu returns.
            string ui = run.Do("press Credits StartAnimation", "wait 0.5", "ui");
            Assert.Contains("Credits:", ui);
            Assert.DoesNotContain("NumberOfLevelMenu", ui);
            ui = run.Do("wait 1", "ui");
            Assert.DoesNotContain("Credits:", ui);
            Assert.Contains("NumberOfLevelMenu", ui);

            run.Start("game");
            // After a restart, a tap part way through the credits brings the menu back before the
            // animation's own end.
            run.Do("press Credits StartAnimation", "wait 0.4", "tap 0 5", "wait 0.3");
            Assert.Contains("NumberOfLevelMenu", run.Do("ui"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void AspectRatio_ThreeByFourGetsCompactLayout_OthersStandard()
    {
        using (var run = new ExampleRun("game"))
        {
            // At 1080 by 1920 the standard layout applies: the level button scale is 1 and the
            // sizeDelta is zero.
            Assert.Equal(1f, Game.packs.btn_level_prefab.transform.localScale.x);
            Assert.Equal(Vector2.zero, ((RectTransform)Game.bottomObjects[0].transform).sizeDelta);

            // Rebuilds the scene directly at 1536 by 2048, a 3:4 screen. It does not use
            // run.Start, because Start would set the screen back to 1080 by 1920.
            Simulation.Reset();
            Resources.ClearRegistered();
            Screen.width = 1536;
            Screen.height = 2048;
            GameScene.Build();
            Simulation.Step(2);
            // The compact layout scales the level buttons to 0.95, compared to three decimal
            // places.
            Assert.Equal(0.95f, Game.packs.btn_level_prefab.transform.localScale.x, 3);
            Assert.Equal(new Vector2(107.5f, 107.5f), ((RectTransform)Game.bottomObjects[0].transform).sizeDelta);
            Assert.Equal(70f, ((RectTransform)Game.bottomObjects[2].transform).anchoredPosition.y);
            // Puts the screen size back to what the run started with.
            Screen.width = 1080;
            Screen.height = 1920;
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void PackColours_ColorPickerRewritesPacksAndRecolours_ColorHolderWritesColors()
    {
        using (var run = new ExampleRun("game"))
        {
            var tools = new GameObject("ColourTools");
            ColorPicker picker = tools.AddComponent<ColorPicker>();
            // With an update time of 1 second, the 1.1-second wait below lets one update run.
            picker.updateTime = 1f;
            // The loaded colours are copied into the picker's list before pack 0's primary is set
            // to red.
            picker.SaveColorsInList();
            picker.primaryColor[0] = Color.red;
            ColorHolder holder = tools.AddComponent<ColorHolder>();
            holder.colorPack = new[] { Color.red, Color.blue };

            // After the update the ui shows red. Pack 0's file is rewritten with red and still
            // lists its 10 levels.
            Assert.Contains("primary #FF0000", run.Do("wait 1.1", "ui"));
            LevelPack pack = JsonUtility.FromJson<LevelPack>(File.ReadAllText(run.DataFile("level_packs_0.json")));
            Assert.True(Color.red.Equals(pack.colorPrimaryPack));
            Assert.Equal(10, pack.levels.Count);
            // ColorHolder writes colors.json, where blue's b channel appears as the float 1.0.
            Assert.Contains("\"b\":1.0", File.ReadAllText(run.DataFile("colors.json")));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void RemoteConfig_FetchedValuesWinOverDefaults()
    {
        Action<string> setup = folder => File.WriteAllText(Path.Combine(folder, "remote-config.json"),
            "{\"number_of_hints_ad\": 7, \"hint_amount_price_0\": 25, \"inital_hint_amount\": 9, \"number_of_packs\": 3, \"ad_interval_secs\": 30}");
        using (var run = new ExampleRun("game", setup))
        {
            // This time the wait is asserted: the fetched value must arrive within two seconds.
            Assert.True(SpinWait.SpinUntil(() => Game._remoteConfig.GetNumberOfHintsAd() == 7, 2000));
            string ui = run.Do("press GameManager OpenPanelBuy", "wait 0.5", "ui");
            Assert.Contains("HintsAd: 7 HINTS", ui);
            // hint_amount_price_0 sets pack 1's label to 25 hints.
            Assert.Contains("HintsPack1: 25 HINTS", ui);
            // inital_hint_amount gives a new player 9 hints, as shown in the store.
            Assert.Contains("NumberOfHintsOnStore: 9 HINTS.", ui);
            Assert.Equal(30, Game._remoteConfig.GetAdIntervalInSecs());
            run.Do("press GameManager ClosePanelBuy", "wait 1", "press GameManager LevelSelection", "wait 1");
            // number_of_packs of 3 limits the pack buttons to Pack1 to Pack3.
            Assert.NotNull(GameObject.Find("Pack3"));
            Assert.Null(GameObject.Find("Pack4"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void BackButton_OnMenuQuitsTheGame_OnALevelDoesNot()
    {
        using (var run = new ExampleRun("game"))
        {
            // RunAll reads the lines the way standard input is read. Escape on a level does not
            // quit, so its ui line prints "screen: level". Escape on the menu quits before the
            // last ui line runs, so "screen: menu" never appears.
            string output = run.RunAll("press GameManager PlayUnlockedLevelButton\nwait 2\ntap 0 10 Escape\nui\n"
                + "press GameManager ButtonHome\nwait 1\ntap 0 10 Escape\nui\n");
            Assert.Contains("screen: level", output);
            Assert.DoesNotContain("screen: menu", output);
            run.AssertNoErrors();
        }
    }
}
