using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts keep static Instances, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's program at its main menu, with a save folder of its own.
public abstract class GameTest : IDisposable
{
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Game.Start();
    }

    public void Dispose() => Directory.Delete(saveFolder, true);

    protected static string SaveFile => Path.Combine(Application.persistentDataPath, "gameData.dat");
    protected static gameData Data => dataManager.Instance.sharedData;
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static pillarCreation.pillarBlock Block(int x, int y, int z) => pillarCreation.Instance.pillarPrincipal[x, y, z];
    protected static pillarCreation.coordinateIntBlock Dwarf => characterController.Instance.playerCoordinate;
    protected static bool Shown(string name) => Engine.Objects.Any(g => g.name == name && g.activeSelf);

    // Typed lines, as a player gives them to the example.
    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Assert.Equal("", Game.Do(line));
    }

    // Repeats a line until the condition holds.
    protected static void Until(string line, Func<bool> done)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < 30, line + " did not get there");
            Do(line);
        }
    }

    protected static int Present(int x, int y, int z) => blockManager.Instance.getIfPresent(x, y, z);

    // Gives a block another type, as the pillar's own applyMaterial does.
    protected static void Put(int x, int y, int z, int type)
    {
        pillarCreation.Instance.pillarPrincipal[x, y, z] = pillarCreation.Instance.applyMaterial(Block(x, y, z), type);
    }

    protected static void Level(string level)
    {
        Do("LoadSelection", "loadLevel " + level, "StartTimer");
    }

    // Writes the save as the game would, then reopens the main menu to load it.
    protected static void Saved(Action<gameData> change)
    {
        change(Data);
        dataManager.Instance.Save();
        Game.Start();
    }
}
