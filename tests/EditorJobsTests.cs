/*
 * Drives the level editor scene through ExampleRun's text commands and checks three things: the
 * printed board, the ui dump, and the level and pack files written into the run's copied Resources
 * folder. Each test opens a fresh run, so saves and reorders only touch that run's copies. Do runs
 * its commands in order and returns only what that call printed. The board prints its top row
 * first, so Row flips the index to count from the bottom. Every test ends by checking that nothing
 * was logged as an error.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level editor's jobs, run through the example's editor scene and the host's commands.
/// </summary>
public class EditorJobsTests
{
    /// <summary>
    /// This press moves the editor forward one level index. Tests repeat it to reach a given level
    /// from index 0.
    /// </summary>
    const string Next = "press LevelEditorManager NextLevel";

    /// <summary>
    /// Builds the params array that Do takes. A count of zero gives an empty array, and Do then
    /// prints nothing.
    /// </summary>
    static string[] Repeat(string command, int times)
    {
        return Enumerable.Repeat(command, times).ToArray();
    }

    // Row y of the printed board, counted from the bottom.
    static string Row(string board, int y)
    {
        // The trailing newline is trimmed first so the split leaves no empty last entry. With
        // seven printed rows, y=0 picks rows[6], the last line.
        string[] rows = board.TrimEnd('\n').Split('\n');
        return rows[rows.Length - 1 - y];
    }

    [Fact]
    public void OpenShowsTheFirstLevelWithItsNumberAndPackColours()
    {
        using (var run = new ExampleRun("editor"))
        {
            string board = run.Do("board");
            // Every cell prints as two characters. Here the 1 piece is at x=3 and the goal G is at
            // x=4.
            Assert.Equal(" . . . 1 G . .", Row(board, 3));
            string ui = run.Do("ui");
            Assert.Contains("screen: editor play", ui);
            Assert.Contains("levelIndex: 0", ui);
            Assert.Contains("colours: primary #34495E, secondary #ECF0F1", ui);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void BrowseStepsThroughAllTwelvePacksAndStopsAtBothEnds()
    {
        using (var run = new ExampleRun("editor"))
        {
            // Pressing BackLevel at index 0 leaves the index at 0, so browsing stops at the low
            // end.
            Assert.Contains("levelIndex: 0", run.Do("press LevelEditorManager BackLevel", "ui"));
            Assert.Contains("levelIndex: 1", run.Do(Next, "ui"));
            Assert.Contains("levelIndex: 0", run.Do("press LevelEditorManager BackLevel", "ui"));
            // From index 1, 125 presses would run far past 119. The assertion below shows the
            // index stops at 119.
            run.Do(Repeat(Next, 125));
            string ui = run.Do("ui");
            Assert.Contains("levelIndex: 119", ui);
            // Only the prefix is checked, so the last pack may have any primary colour.
            Assert.Contains("colours: primary #", ui);
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void PlayTestSelectsPreviewsAndExtendsNormalAndWarpPieces()
    {
        using (var run = new ExampleRun("editor"))
        {
            // The first tap on the 1 at (3,3) selects it and marks the free cell to its left with
            // an o. The second tap on the same cell clears the mark, and the row prints as it did
            // at the start.
            Assert.Equal(" . . o 1 G . .", Row(run.Do("tap 3 3", "board"), 3));
            Assert.Equal(" . . . 1 G . .", Row(run.Do("tap 3 3", "board"), 3));
            // Selecting the piece and tapping the goal cell at (4,3) finishes level 0, and the
            // editor moves to index 1.
            Assert.Contains("levelIndex: 1", run.Do("tap 3 3", "tap 4 3", "ui"));

            // Level 10: the 1 fills the cell under the goal, then the warp piece wraps from the
            // top row to the bottom and over that block into the goal.
            run.Do(Repeat(Next, 9));
            // Selects the piece at (4,1), then taps the cell beside it, (3,1), to extend it as one
            // move.
            run.Do("tap 4 1", "tap 3 1");
            // A single tap on the warp at (3,6) only selects it, so the board shows preview marks
            // rather than a move.
            string board = run.Do("tap 3 6", "board");
            // The warp prints as w2 in its two-character cell. Preview marks show two cells to its
            // left and two to its right.
            Assert.Equal(" . o ow2 o o .", Row(board, 6));
            // The preview also reaches (3,0) on the bottom row, below the warp's column.
            Assert.Equal(" . . . o . . .", Row(board, 0));
            // Tapping at y=6.7, just above the warp, extends it upward. That move finishes level
            // 10, so the index moves on to 11.
            Assert.Contains("levelIndex: 11", run.Do("tap 3 6.7", "ui"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void UndoTakesBackTheLastMoveAndNothingWithoutOne()
    {
        using (var run = new ExampleRun("editor"))
        {
            // Index 1 has a 2 at (2,3), which the move below extends.
            run.Do(Next);
            string start = run.Do("board");
            // Undo before any move leaves the board exactly as it was.
            Assert.Equal(start, run.Do("press LevelEditorManager DoUndo", "board"));
            // Selecting the 2 and tapping the cell above it fills two cells upward, so row 5 gets
            // a # at x=2.
            string moved = run.Do("tap 2 3", "tap 2 4", "board");
            Assert.Equal(" . . # . . . .", Row(moved, 5));
            // One undo brings back the exact starting printout.
            Assert.Equal(start, run.Do("press LevelEditorManager DoUndo", "board"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void EditPlacesRaisesAndRemovesPiecesWarpsAndGoals()
    {
        using (var run = new ExampleRun("editor"))
        {
            // This press switches play mode to edit mode. Pressing it again at the end of the test
            // switches back to play.
            Assert.Contains("screen: editor edit", run.Do("press LevelEditorManager ActivateLevelEditor", "ui"));
            // A plain tap on an empty cell places a 1, and a tap on a piece raises it, so (1,1)
            // goes from 1 to 2. A tap with A places a goal. A tap with S places a warp, and a
            // second S tap raises it to w2.
            string board = run.Do("tap 0 0", "tap 1 1", "tap 1 1", "tap 2 2 A", "tap 5 5 S", "tap 5 5 S", "board");
            Assert.Equal(" 1 . . . . . .", Row(board, 0));
            Assert.Equal(" . 2 . . . . .", Row(board, 1));
            Assert.Equal(" . . G . . . .", Row(board, 2));
            Assert.Equal(" . . . . .w2 .", Row(board, 5));

            // LeftControl taps remove or lower. The 1 at (0,0) and the goal disappear, the 2 drops
            // to 1 and the w2 drops to w1. The tap on the empty cell (6,0) changes nothing.
            board = run.Do("tap 0 0 LeftControl", "tap 1 1 LeftControl", "tap 2 2 LeftControl",
                "tap 5 5 LeftControl", "tap 6 0 LeftControl", "board");
            Assert.Equal(" . . . . . . .", Row(board, 0));
            Assert.Equal(" . 1 . . . . .", Row(board, 1));
            Assert.Equal(" . . . . . . .", Row(board, 2));
            Assert.Equal(" . . . . .w1 .", Row(board, 5));
            Assert.Contains("screen: editor play", run.Do("press LevelEditorManager ActivateLevelEditor", "ui"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void SaveWritesTheLevelAndANewSlotBecomesTheNextNumberedLevel()
    {
        using (var run = new ExampleRun("editor"))
        {
            // Places a 1 at (0,0) and a goal at (6,6) before saving.
            run.Do("press LevelEditorManager ActivateLevelEditor", "tap 0 0", "tap 6 6 A");
            string board = run.Do("press LevelEditorManager SaveLevelChanges", "board");
            Assert.Equal(" 1 . . . . . .", Row(board, 0));
            Assert.Equal(" . . . . . . G", Row(board, 6));
            // The saved level file stores the goal position with float coordinates.
            Assert.Contains("{\"x\":6.0,\"y\":6.0}", File.ReadAllText(run.DataFile("level0.txt")));

            // From index 0, 100 presses reach index 100, which the save below writes as level100.
            run.Do(Repeat(Next, 100));
            run.Do("tap 0 0", "tap 0 2 A", "press LevelEditorManager SaveLevelChanges");
            // The 1 placed in the new slot is saved with range 1.
            Assert.Contains("\"range\":1", File.ReadAllText(run.DataFile("level100.txt")));
            // Pack file 10 now starts with level100, followed by level00 entries.
            Assert.Contains("\"levels\":[\"level100\",\"level00\"", File.ReadAllText(run.DataFile("level_packs_10.json")));
            // The goal placed at (0,2) shows on the board after the save.
            Assert.Equal(" G . . . . . .", Row(run.Do("board"), 2));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void NewLevelMakesAnEmptyBoardOfSevenOrMoreAndIgnoresASmallerSize()
    {
        using (var run = new ExampleRun("editor"))
        {
            string before = run.Do("board");
            // A size of 5 is below seven, so NewLevel leaves the board unchanged.
            Assert.Equal(before, run.Do("type InputField 5", "press LevelEditorManager NewLevel", "board"));
            string board = run.Do("type InputField 8", "press LevelEditorManager NewLevel", "board");
            // A size of 8 gives eight rows, each of eight empty cells.
            Assert.Equal(Enumerable.Repeat(" . . . . . . . .", 8), board.TrimEnd('\n').Split('\n'));
            Assert.Contains("levelIndex: 0", run.Do("ui"));
            // The level at index 0 is overwritten on disk with an 8 by 8 level that has no pieces.
            Assert.StartsWith("{\"rows\":8,\"columns\":8,\"rangeElements\":[]", File.ReadAllText(run.DataFile("level0.txt")));
            run.AssertNoErrors();

            // A size that is no number is ignored too.
            board = run.Do("board");
            Assert.Equal(board, run.Do("type InputField abc", "press LevelEditorManager NewLevel", "board"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void ReorderSwapsTwoLevelsOrMovesOneAndRewritesThePacks()
    {
        using (var run = new ExampleRun("editor"))
        {
            // Index 2's position is stored, then index 3's, and SaveLevel2Position swaps them in
            // pack 0. That gives level3 before level2.
            run.Do(Next, Next, "press LevelEditorManager SaveLevel1Position", Next, "press LevelEditorManager SaveLevel2Position");
            Assert.Contains("\"levels\":[\"level0\",\"level1\",\"level3\",\"level2\",\"level4\"",
                File.ReadAllText(run.DataFile("level_packs_0.json")));

            // After the swap the list is level0, level1, level3, level2, level4, level5, level6.
            // This marks index 2, which now holds level3, and then moves it to index 5 three
            // presses later.
            run.Do("press LevelEditorManager BackLevel", "press LevelEditorManager ReplaceLevelPosition",
                Next, Next, Next, "press LevelEditorManager ReplaceLevelPosition");
            // The move is traced as follows. Taking level3 out leaves level0, level1, level2,
            // level4, level5, level6. Inserting it at index 5 gives level0, level1, level2,
            // level4, level5, level3, level6.
            Assert.Contains("\"levels\":[\"level0\",\"level1\",\"level2\",\"level4\",\"level5\",\"level3\",\"level6\"",
                File.ReadAllText(run.DataFile("level_packs_0.json")));
            // Pack 1's primary colour is written as byte channels r, g, b.
            Assert.Contains("\"colorPrimaryPack\":{\"r\":192,\"g\":57,\"b\":43", File.ReadAllText(run.DataFile("level_packs_1.json")));
            run.AssertNoErrors();
        }
        // With a pack of five, the levels end in a pack of five, which is written too.
        Action<string> shortPack = folder =>
        {
            // Runs before the scene starts. It cuts the last five entries out of pack 1 in the
            // copied resources, leaving that pack five levels shorter.
            string pack = Path.Combine(Application.dataPath, "Resources", "level_packs_1.json");
            File.WriteAllText(pack, File.ReadAllText(pack).Replace(",\"level15\",\"level16\",\"level17\",\"level18\",\"level19\"", ""));
        };
        using (var run = new ExampleRun("editor", shortPack))
        {
            // Repeats the swap above, this time on the shortened packs.
            run.Do(Next, Next, "press LevelEditorManager SaveLevel1Position", Next, "press LevelEditorManager SaveLevel2Position");
            // The last pack file, level_packs_11, is written ending in five level00 entries.
            Assert.EndsWith("\"levels\":[\"level00\",\"level00\",\"level00\",\"level00\",\"level00\"]}", File.ReadAllText(run.DataFile("level_packs_11.json")));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void RecordWritesTheSolutionAndItsWarpMoveReplaysAsAHint()
    {
        using (var run = new ExampleRun("editor"))
        {
            // The old solution file is removed, so the check below can only see what this
            // recording writes.
            File.Delete(run.DataFile("level10Solution.json"));
            run.Do(Repeat(Next, 10));
            // Turning recording on adds "recording" to the screen line.
            Assert.Contains("screen: editor play recording", run.Do("press LevelEditorManager EnableOrDisableSaveSolution", "ui"));
            // These are the same two moves as the play test on level 10. The final tap finishes
            // the level while recording is on.
            run.Do("tap 4 1", "tap 3 1", "tap 3 6", "tap 3 6.7");
            string solution = File.ReadAllText(run.DataFile("level10Solution.json"));
            // The warp move is stored with its position (3,6) and its range of 2.
            Assert.Contains("\"rangeElements\":{\"position\":{\"x\":3.0,\"y\":6.0},\"range\":2}", solution);

            // Recording is switched off and the editor goes back to index 10. The first hint there
            // plays the first recorded move.
            run.Do("press LevelEditorManager EnableOrDisableSaveSolution", "press LevelEditorManager BackLevel",
                "press LevelEditorManager ShowHint");
            // The second hint plays the warp move, which finishes the level and leaves the index
            // at 11.
            Assert.Contains("levelIndex: 11", run.Do("press LevelEditorManager ShowHint", "ui"));
            run.AssertNoErrors();
        }
    }

    [Fact]
    public void HintPlaysTheNextRecordedMoveAndNoneWithoutASolutionFile()
    {
        using (var run = new ExampleRun("editor"))
        {
            // Level 0's one move finishes it; the next level's first hint then plays its own
            // first move.
            Assert.Contains("levelIndex: 1", run.Do("press LevelEditorManager ShowHint", "ui"));
            // Level 1's first hint also finishes it, so the index moves to 2.
            Assert.Contains("levelIndex: 2", run.Do("press LevelEditorManager ShowHint", "ui"));

            // With level 3's solution file gone, a hint at index 3 has nothing to play.
            File.Delete(run.DataFile("level3Solution.json"));
            run.Do(Next);
            string board = run.Do("board");
            // The board printed after ShowHint matches the board printed before it.
            Assert.Equal(board, run.Do("press LevelEditorManager ShowHint", "board"));
            run.AssertNoErrors();
        }
    }
}
