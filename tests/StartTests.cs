/*
 * Loads level 1 and checks the blocks, dwarf, camera and objective texts built from its file, then
 * checks that locked level 2 is refused and shows its panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LevelOneIsBuiltFromItsFile()
    {
        Assert.Equal("MainMenu", Scene);
        Do("LoadSelection", "loadLevel 1");

        Assert.Equal("SampleScene", Scene);
        // Level 1 builds 719 objects whose names start with "Cube ".
        Assert.Equal(719, Engine.Objects.Count(g => g.name.StartsWith("Cube ")));
        Assert.Equal(6, Block(1, 19, 0).blockTypeId);
        Assert.Equal(5, Block(1, 19, 0).solidity);
        Assert.Equal(1, Block(0, 18, 0).blockTypeId);
        Assert.Equal(3, Block(0, 18, 0).solidity);
        Assert.Equal(2, Block(9, 0, 9).blockTypeId);
        Assert.False(Block(0, 19, 0).is_present);
        // The dwarf starts in the empty cell (0,19,0), with the solidity-3 block from the no-life
        // test below it.
        Assert.Equal((0, 19, 0), (Dwarf.x, Dwarf.y, Dwarf.z));
        Assert.Equal(38, GameObject.Find("pivot camera").transform.position.y);
        // The main camera sits 3 units above its pivot, which is at height 38.
        Assert.Equal(38 + 3, GameObject.Find("Main Camera").transform.position.y);
        Assert.Equal("/ 2", objectiveManager.Instance.goldNeededText.text);
        Assert.Equal("in 2 Minutes and 0 Seconds", objectiveManager.Instance.timerToDoLevel.text);
    }

    [Fact]
    public void LockedLevelShowsItsPanelAndTheSceneStays()
    {
        Do("LoadSelection", "loadLevel 2");

        // Level 2 is refused while level 1 is unfinished, so the scene stays LevelSelection.
        Assert.Equal("LevelSelection", Scene);
        Assert.True(Shown("notAccessLevel"));
        Assert.Contains("faire le niveau 1", levelManager.Instance.textLevelUnlock.text);
    }
}
