using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Every level loads as the game loads it, and its recorded solution, replayed move by move through
/// the pieces, finishes it.
/// </summary>
public class LevelDataTests
{
    static void StepUntil(System.Func<bool> done)
    {
        for (int frame = 0; frame < 1200 && !done(); frame++)
        {
            Simulation.Step();
        }
        Assert.True(done());
    }

    [Fact]
    public void EveryLevelLoadsAndItsSolutionFinishesIt()
    {
        using (var run = new ExampleRun("game"))
        {
            GameManager game = GameManager.instance;
            Assert.Equal(100, game.levelPackLoader.CountLevels());
            for (int level = 0; level < 100; level++)
            {
                // The finish of the level before loads this one; once it has, it is loaded again here.
                Simulation.Run(3f);
                string name = game.levelPackLoader.levelNames[level];
                game.playerData.CurrentLevel = level;
                game.finishLevel = false;
                game.StartCoroutine(game.loadLevelFromJson.LoadFromJson(name, game));
                StepUntil(() => game.inputHandler.inputEnabled);

                Solution solution = JsonUtility.FromJson<Solution>(File.ReadAllText(run.DataFile(name + "Solution.json")));
                Assert.NotEmpty(solution.solution);
                foreach (SolutionStep step in solution.solution)
                {
                    Assert.False(game.finishLevel, name + " finished before its last move");
                    GameObject piece = game.board[(int)step.rangeElements.position.x, (int)step.rangeElements.position.y];
                    Assert.True(piece != null && !piece.GetComponent<Box>().DidExtension, name + ": no piece at " + step.rangeElements.position);
                    piece.GetComponent<Box>().Extend(step.direction);
                    StepUntil(() => game.inputHandler.inputEnabled || game.finishLevel);
                }
                Assert.True(game.finishLevel, name + " did not finish");
            }
            run.AssertNoErrors();
        }
    }
}
