/*
 * Plays levels through typed lines as a player would, one test for each rule of play, and checks
 * the pillar's blocks, the dwarf's cell, the countdown and the resources. Each test starts at the
 * main menu with a save folder of its own, and most open level 1 through Level, which picks it and
 * starts the timer. Values set through Saved pass through the game's own loading, while values set
 * on Data or an Instance take effect mid-level. Cells are (x, floor, z): the pillar Game builds
 * has 20 floors and 10 columns, and the dwarf is expected to start at (0, 19, 0).
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Seconds left on the level's countdown.
    /// </summary>
    static float TimeLeft => timerScript.Instance.timeRemaining;

    [Fact]
    public void DiggingHitsUntilTheBlockBreaksDarkeningItAloneThenTheDwarfStepsInAndTurnsAtTheEdge()
    {
        Level("1");
        // The block under the dwarf starts at solidity 3, as the next test asserts, so two hits
        // leave 1 and its red is expected at 1/3, the share left; the neighbour's red of 1 shows
        // the change stayed on the hit block's material.
        Do("moveDown", "moveDown");
        Assert.Equal(1, Block(0, 18, 0).solidity);
        Assert.Equal(1 / 3f, Block(0, 18, 0).block.GetComponent<Renderer>().material.color.r, 3);
        Assert.Equal(1, Block(1, 18, 0).block.GetComponent<Renderer>().material.color.r);

        // Once the block breaks, the dwarf drops into its cell: floor 18 times the block size of 2
        // that Game sets puts the pivot at 36.
        Do("moveDown");
        Assert.True(Block(0, 18, 0).block == null);
        Assert.Equal((0, 18, 0), (Dwarf.x, Dwarf.y, Dwarf.z));
        Assert.Equal(36, GameObject.Find("pivot camera").transform.position.y);

        // Moving left off column 0 of face 0 turns to face 3, where the dwarf's edge is column 9,
        // the last of 10, and the pivot turns 90 degrees.
        Do("moveLeft");
        Assert.Equal(3, moveFromPillar.Instance.m_actualFace);
        Assert.Equal(9, characterController.Instance.edgePosition);
        Assert.Equal(90, GameObject.Find("pivot camera").transform.localEulerAngles.y);

        // At a low frame rate the last frame stops short of the turn's end, which is still a quarter turn.
        characterController.Instance.moveRight();
        while (moveFromPillar.Instance.is_rotating) Engine.Frame(0.15f);
        // With the turn's time of 0.5 s that Game sets, frames of 0.15 s land at 0.45 and 0.6,
        // never on 0.5.
        Assert.Equal(0, GameObject.Find("pivot camera").transform.localEulerAngles.y);
    }

    [Fact]
    public void NoMoveBeforeTheStartWhileTurningOnceWonOrWithoutTime()
    {
        // Before StartTimer a move does not dig.
        Do("LoadSelection", "loadLevel 1", "moveDown");
        Assert.Equal(3, Block(0, 18, 0).solidity);

        Do("StartTimer");
        // Called directly, not through Do, so no frames run and the turn is still going when
        // moveDown comes, which must not dig.
        characterController.Instance.moveLeft();
        characterController.Instance.moveDown();
        Assert.True(moveFromPillar.Instance.is_rotating);
        Assert.Equal(3, Block(0, 18, 0).solidity);

        Do("wait 1");
        // A won level also ignores moves, and so does one with no time left.
        objectiveManager.Instance.isWin = true;
        Do("moveDown");
        Assert.Equal(3, Block(0, 18, 0).solidity);

        objectiveManager.Instance.isWin = false;
        timerScript.Instance.timeRemaining = 0;
        Do("moveDown");
        Assert.Equal(3, Block(0, 18, 0).solidity);
    }

    [Fact]
    public void TheDwarfFallsThroughTheEmptyCellsUnderTheBlockHeBreaksAndCannotMoveMeanwhile()
    {
        Level("1");
        // With the two cells under (1, 19, 0) emptied, breaking that block drops the dwarf two
        // floors; the second direct moveRight comes mid-fall and must leave (2, 19, 0) untouched.
        blockManager.Instance.destroyBlockSequence(1, 18, 0);
        blockManager.Instance.destroyBlockSequence(1, 17, 0);
        Until("moveRight", () => Block(1, 19, 0).solidity == 1);
        characterController.Instance.moveRight();
        characterController.Instance.moveRight();
        Assert.Equal(3, Block(2, 19, 0).solidity);

        Game.Run(1);
        // One second of frames lets the fall end on floor 17.
        Assert.Equal((1, 17), (Dwarf.x, Dwarf.y));
    }

    [Fact]
    public void TheBlockBehindTakesTheBehindDamage()
    {
        Level("1");
        Data.damageBehindBlock = 1;
        Do("moveDown");

        // One hit takes 3 to 2 on the block dug and leaves the one beneath at 4.
        Assert.Equal(2, Block(0, 18, 0).solidity);
        Assert.Equal(4, Block(0, 17, 0).solidity);
    }

    [Fact]
    public void OresCountAddTimeAndWinWhenEveryTargetIsMet()
    {
        Saved(d => d.timeAdd = 2);
        Level("1");
        Until("moveRight", () => Block(1, 19, 0).solidity == 1);
        float before = TimeLeft;
        Do("moveRight");
        Assert.Equal("1", objectiveManager.Instance.goldText.text);
        // The ore adds the saved 2 s, and Do's settling runs at least one 0.02 s frame of
        // countdown: before + 2 - 0.02.
        Assert.Equal(before + 2 - Game.FrameTime, TimeLeft, 3);
        Assert.False(Shown("winPanel"));

        Do("moveLeft");
        Until("moveDown", () => Dwarf.y == 17);
        // Meeting every target shows the win panel, pays the gold and raises maxlevel from 1 to 2.
        Assert.True(Shown("winPanel"));
        Assert.Equal(2, Data.gold);
        Assert.Equal(2, Data.maxlevel);
        Assert.Contains("2 gold", objectiveManager.Instance.ressourceTextEarned.text);
        before = TimeLeft;
        // After the win the countdown holds still, and leaving to the menu pays nothing more.
        Do("wait 1", "loadSceneLevelMenu");
        Assert.Equal(before, TimeLeft);
        Assert.Equal(2, Data.gold);
        Assert.Equal(2, Data.maxlevel);
    }

    [Fact]
    public void ReplayingALowerLevelKeepsMaxLevelAndBreadMultipliesTheEarnings()
    {
        Saved(d => { d.maxlevel = 3; d.breadRuby = 1; });
        Level("1");
        Do("setBreadRuby");
        Until("moveRight", () => Dwarf.x == 1);
        Do("moveLeft");
        Until("moveDown", () => Dwarf.y == 17);

        Assert.True(objectiveManager.Instance.isWin);
        // The same two golds, doubled by the ruby bread, give 4, while maxlevel stays at the saved
        // 3.
        Assert.Equal(4, Data.gold);
        Assert.Equal(3, Data.maxlevel);
    }

    [Fact]
    public void TheCountdownShowsPausesInTheSettingsAndAtZeroCostsALifeThenTheLevelIsBuiltAfresh()
    {
        Level("1");
        Do("wait 2");
        // 120 s less the 2 waited.
        Assert.Equal("1 : 58", timerScript.Instance.textTimer.text);
        // While the settings panel is shown, the countdown does not move.
        Do("settingsMenu on", "wait 5", "settingsMenu off");
        Assert.Equal("1 : 58", timerScript.Instance.textTimer.text);

        Do("moveDown", "wait 120");
        Assert.True(Shown("imageLose"));
        Assert.Equal(0, TimeLeft);
        // The loss leaves 4 lives, and pillarRecreation takes none more, rebuilds the blocks and
        // resets the timer to 120 s, not yet started.
        Assert.Equal(4, Data.lifes);
        Do("pillarRecreation");
        Assert.Equal(4, Data.lifes);
        Assert.Equal(3, Block(0, 18, 0).solidity);
        Assert.Equal(120, TimeLeft);
        Assert.False(timerScript.Instance.IsLevelStarted);
    }

    [Fact]
    public void ATetrominoClearsTheRowOfTheFaceInViewButVoidite()
    {
        Level("1");
        // The test takes type 16 as a tetromino and 5 as voidite: digging the tetromino clears
        // floor 18 of face 0, all but the voidite, and leaves face 1's (0, 18, 1).
        Put(0, 18, 0, 16);
        Put(5, 18, 0, 5);
        Until("moveDown", () => Dwarf.y == 18);

        Assert.All(new[] { 1, 2, 3, 4, 6, 7, 8, 9 }, x => Assert.Equal(0, Present(x, 18, 0)));
        Assert.Equal(1, Present(5, 18, 0));
        Assert.Equal(1, Present(0, 18, 1));
    }

    [Fact]
    public void MossTurnsTheSquareAroundItIntoMossButVoidite()
    {
        Level("1");
        // Moss (14) turns the cells around it into type 17, all but the voidite at (1, 17, 0),
        // while (2, 18, 0), outside the square, keeps type 1.
        Put(0, 18, 0, 14);
        Put(1, 17, 0, 5);
        Until("moveDown", () => Dwarf.y == 18);

        Assert.Equal(0, Present(0, 18, 0));
        Assert.Equal(new[] { 17, 17, 17, 5 }, new[] { Block(1, 19, 0), Block(1, 18, 0), Block(0, 17, 0), Block(1, 17, 0) }.Select(b => b.blockTypeId));
        Assert.Equal(1, Block(2, 18, 0).blockTypeId);
    }

    [Fact]
    public void AnElecrystalBreaksThreeOfItsNeighboursButVoidite()
    {
        Level("1");
        Until("moveDown", () => Dwarf.y == 18);
        Put(1, 18, 0, 13);
        Put(2, 18, 0, 5);
        Until("moveRight", () => Dwarf.x == 1);

        // The five neighbours checked leave out the dwarf's cell and the voidite: two stay, so
        // three broke.
        var around = new[] { (0, 17), (1, 19), (1, 17), (2, 17), (2, 19) };
        Assert.Equal(2, around.Count(c => Present(c.Item1, c.Item2, 0) == 1));
        Assert.Equal(1, Present(2, 18, 0));
        Assert.True(Block(1, 18, 0).block == null);
    }

    [Fact]
    public void FallingGravelPushesTheDwarfAsideAndABoulderEndsTheCountdown()
    {
        Level("1");
        Until("moveDown", () => Dwarf.y == 18);
        Put(1, 19, 0, 3);
        // Digging (1, 18, 0) lets the gravel from (1, 19, 0) fall into it; the dwarf stays at (0,
        // 18) and over 100 s remain, so he was not caught.
        Until("moveRight", () => Block(1, 18, 0).blockTypeId == 3);
        Assert.Equal((0, 18), (Dwarf.x, Dwarf.y));
        Assert.False(Block(1, 19, 0).is_present);
        Assert.True(TimeLeft > 100);

        // Walking under a boulder (15) ends the level within 0.1 s.
        Put(2, 19, 0, 15);
        Until("moveRight", () => Dwarf.x == 2);
        Do("wait 0.1");
        Assert.True(Shown("imageLose"));
    }

    [Fact]
    public void MoveUpBreaksTheBlockAboveWithoutClimbingAndGravelOverItFallsTwoFloors()
    {
        Level("1");
        Until("moveDown", () => Dwarf.y == 17);
        Until("moveRight", () => Dwarf.x == 1);
        Put(1, 19, 0, 3);
        // moveUp empties (1, 18, 0) without lifting the dwarf, and the gravel falls from floor 19
        // into his cell on 17, pushing him back to x 0 with the countdown running.
        Until("moveUp", () => Block(1, 17, 0).blockTypeId == 3);

        Assert.Equal((0, 17), (Dwarf.x, Dwarf.y));
        Assert.Equal(0, Present(1, 18, 0));
        Assert.Equal(0, Present(1, 19, 0));
        Assert.True(TimeLeft > 100);
    }

    [Fact]
    public void GravelEndsTheCountdownWhenNeitherSideIsFree()
    {
        Level("1");
        blockManager.Instance.destroyBlockSequence(1, 17, 0);
        Put(1, 18, 0, 3);
        characterController.Instance.playerCoordinate.x = 1;
        characterController.Instance.playerCoordinate.y = 17;
        // Gravel falling onto the dwarf at (1, 17) with solid blocks on both sides shows the lose
        // image.
        specialBlockManager.Instance.manageGravityGravel(1, 17, 0, 1, 1, false, false);
        Do("wait 1");

        Assert.True(Shown("imageLose"));
    }

    [Fact]
    public void DynamiteWaitsItsTurnThenClearsTheSquareAroundTheDwarfButVoiditeThreeSecondsLater()
    {
        Level("1");
        Put(1, 18, 0, 5);
        // The second dynamite waits for the first, so nothing is cleared at once; each typed line
        // also runs up to a second of frames while a coroutine is pending, which gives the fuses
        // their time.
        Do("dynamiteCreate", "dynamiteCreate");
        Assert.Equal(1, Present(0, 18, 0));
        Do("wait 1");

        Assert.Equal(2, Data.dynamite);
        Assert.Equal("2", printRessourcesManager.Instance.dynamite.text);
        Assert.Equal(new[] { 0, 0, 1, 1 }, new[] { Present(1, 19, 0), Present(0, 18, 0), Present(1, 18, 0), Present(2, 19, 0) });
        Assert.True(dynamiteManager.Instance.dynamite == null);
        // The dwarf stood in the blast, so the countdown ends.
        Assert.Equal(0, TimeLeft);
    }

    [Fact]
    public void DynamiteFacesTheCameraNeedsStockAndSparesADwarfWhoWalksAway()
    {
        Level("1");
        Until("moveRight", () => Dwarf.x == 3);
        Until("moveLeft", () => Dwarf.x == 0);
        Do("dynamiteCreate");
        var placed = dynamiteManager.Instance.dynamite;
        // On face 0 the dynamite sits 0.1 in front of the pillar, turned 180 degrees toward the
        // camera, with a sprite loaded.
        Assert.Equal(-0.1f, placed.transform.position.z, 3);
        Assert.Equal(180, placed.transform.localEulerAngles.y);
        Assert.NotNull(placed.GetComponent<SpriteRenderer>().sprite);

        // Walking two columns away before the blast spares the dwarf; the cleared (1, 18, 0) then
        // takes him down when he steps back left.
        Do("moveRight", "moveRight", "wait 2");
        Assert.Equal((2, 19), (Dwarf.x, Dwarf.y));
        Assert.Equal(new[] { 0, 0 }, new[] { Present(0, 18, 0), Present(1, 18, 0) });
        Assert.False(Shown("imageLose"));
        Do("moveLeft");
        Assert.Equal((1, 18), (Dwarf.x, Dwarf.y));

        // With no stock, nothing is placed.
        Data.dynamite = 0;
        Do("dynamiteCreate");
        Assert.False(dynamiteManager.Instance.isDynamitePlaced);
    }

    [Fact]
    public void BreadSetsTheMultiplierAddsTimeAndASecondWaitsForSetBreadToFalse()
    {
        Saved(d => d.breadRuby = 1);
        Level("1");
        float before = TimeLeft;
        // Gold bread gives a multiplier of 1 and 10 s; a second bread is refused until
        // setBreadToFalse, after which ruby gives 2.
        Do("setBreadGold");
        Assert.Equal(0, Data.bread);
        Assert.Equal(1, objectiveManager.Instance.multiplierRessources);
        Assert.Equal(before + 10 - Game.FrameTime, TimeLeft, 3);
        Assert.Equal("0", printRessourcesManager.Instance.breadGold.text);

        Do("setBreadRuby");
        Assert.Equal(1, Data.breadRuby);
        Do("setBreadToFalse", "setBreadRuby");
        Assert.Equal(0, Data.breadRuby);
        Assert.Equal(2, objectiveManager.Instance.multiplierRessources);
    }

    [Fact]
    public void EmeraldAndDiamondBreadAddFifteenSecondsAndNoneIsEatenWithoutStock()
    {
        Saved(d => { d.bread = 0; d.breadEmerald = 1; d.breadDiamond = 1; });
        Level("1");
        Do("setBreadGold");
        // With no gold bread in the save, none is taken.
        Assert.False(breadManager.Instance.isBreadTaken);

        float before = TimeLeft;
        Do("setBreadEmerald");
        // Emerald gives 3 and 15 s, diamond 4.
        Assert.Equal(3, objectiveManager.Instance.multiplierRessources);
        Assert.Equal(before + 15 - Game.FrameTime, TimeLeft, 3);
        Do("setBreadToFalse", "setBreadDiamond");
        Assert.Equal(4, objectiveManager.Instance.multiplierRessources);
    }

    [Fact]
    public void TheTutorialRunsItsCountdownAndShowsEachPopupOnceWhereTheDwarfMeetsItsBlock()
    {
        Do("LoadSelection", "loadTuto");
        Assert.Equal("TutoLevel", Scene);
        // The tutorial's countdown is running as soon as it loads.
        Assert.True(timerScript.Instance.IsLevelStarted);

        // Moves until the dwarf is there, then expects the popup shown and closed by its button.
        void Go(string line, System.Func<bool> there, string popup = null, string button = null)
        {
            Until(line, there);
            if (popup == null) return;
            Assert.True(Shown(popup), popup);
            Do(button);
            Assert.False(Shown(popup), popup);
        }
        Go("moveRight", () => Dwarf.x == 1, "tutoIntro", "Intro");
        Go("moveDown", () => Dwarf.y == 17, "tutoVoidite", "Voidite");
        // A further moveDown is expected to leave him on floor 17.
        Do("moveDown");
        Assert.Equal(17, Dwarf.y);
        Go("moveRight", () => Dwarf.x == 2);
        Go("moveDown", () => Dwarf.y == 13);
        Go("moveRight", () => Dwarf.x == 3, "tutoDirt", "Dirt");
        Go("moveRight", () => Dwarf.x == 9, "tutoCorner", "Corner");
        Go("moveRight", () => Dwarf.z == 2, "tutoRoche", "Rock");
        Go("moveRight", () => Dwarf.z == 3, "tutoMossBlock", "Mossblock");
        Go("moveRight", () => Dwarf.z == 7, "tutoObsi", "Obsi");
        Go("moveLeft", () => Dwarf.z == 2);
        Go("moveDown", () => Dwarf.y == 6, "tutoGold", "Gold");
        Go("moveRight", () => Dwarf.z == 6, "tutoGravel", "Gravel");
        Go("moveRight", () => Dwarf.x == 4 && Dwarf.z == 9, "tutoMinerai", "Minerai");
        Go("moveRight", () => Dwarf.x == 0 && Dwarf.z == 8, "tutoElecrystal", "Elecystal");
        Go("moveRight", () => Dwarf.z == 2);
        Go("moveDown", () => Dwarf.y == 3, "tutoBoulder", "Boulder");
        Go("moveLeft", () => Dwarf.z == 5, "tutoTetromino", "Tetrominos");
        Go("moveLeft", () => Dwarf.z == 8);
        Go("moveDown", () => Dwarf.y == 1, "tutoEnd", "End");
        Go("moveDown", () => objectiveManager.Instance.isWin);

        // The tutorial ends won with time left and no popup still shown.
        Assert.True(TimeLeft > 0);
        Assert.DoesNotContain(Engine.Objects, g => g.name.StartsWith("tuto") && g.name != "tutoManager" && g.activeSelf);
    }
}
