/*
 * Drives the menus through the GameTest helpers and checks the outcomes the player sees. The
 * checks cover the save file round trip, the life refill clock, shop trades, pickaxe tiers and
 * their stats, store packs, and scene buttons. Each test writes a save through Saved or uses the
 * starting save, presses buttons with Do, then reads Data, the managers' texts and which objects
 * are shown. Every purchase test also repeats the purchase once the stock is too low, and expects
 * nothing to change.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static float Minutes(TimeSpan t) => (float)t.TotalMinutes;

    [Fact]
    public void TheFirstStartWritesTheStartingSaveAndSaveThenLoadGivesEveryFieldBack()
    {
        Assert.True(File.Exists(SaveFile));
        // The starting save holds 5 lives, 1 bread, 3 dynamite, damage 1 and tier -1, which is the
        // tier before the first pickaxe.
        Assert.Equal((5, 1, 3, 1f, -1), (Data.lifes, Data.bread, Data.dynamite, Data.damage, Data.actualTier));

        var saved = Data;
        int i = 0;
        // One counter is shared by int and float fields, so every numeric field gets a different
        // value. For example, an int then a float get 1 and 2.5. Any field that is not int, float,
        // bool or DateTime is given a TimeSpan, so gameData fields must be one of these five
        // types.
        foreach (var f in typeof(gameData).GetFields())
            f.SetValue(saved, f.FieldType == typeof(int) ? ++i : f.FieldType == typeof(float) ? ++i + 0.5f : f.FieldType == typeof(bool) ? true
                : f.FieldType == typeof(DateTime) ? new DateTime(2020, 1, 2, 3, 4, 5) : (object)TimeSpan.FromMinutes(7));
        dataManager.Instance.Save();
        // sharedData is swapped for a blank object before Load, so matching values can only come
        // from the file.
        dataManager.Instance.sharedData = new gameData();
        dataManager.Instance.Load();

        Assert.All(typeof(gameData).GetFields(), f => Assert.Equal(f.GetValue(saved), f.GetValue(Data)));
    }

    [Fact]
    public void AFileOfOtherTypesIsRefusedAndDebugDeletesTheSave()
    {
        // The save file is overwritten with a serialized ArrayList, which Load must refuse with a
        // SerializationException.
        using (var file = File.Create(SaveFile)) new BinaryFormatter().Serialize(file, new System.Collections.ArrayList());
        Assert.Throws<SerializationException>(() => dataManager.Instance.Load());

        dataManager.Instance.Debug();
        Assert.False(File.Exists(SaveFile));
    }

    [Fact]
    public void LivesRefillEveryFullQuarterHourAndLeavingALevelCostsOne()
    {
        // 40 minutes away holds two full quarter hours. That takes 3 lives to 5 and leaves 10
        // minutes counted toward the next life.
        Saved(d => { d.lifes = 3; d.dateLeftApp = DateTime.Now.AddMinutes(-40); d.timeFromPreviusLifeGained = TimeSpan.Zero; });
        Assert.Equal(5, Data.lifes);
        Assert.InRange(Minutes(Data.timeFromPreviusLifeGained), 10, 10.1f);
        // At full lives the countdown shows ~:~. After one life is lost it restarts at 14:59.
        Assert.Equal("~:~", lifeManager.Instance.timeRemainingText.text);

        Do("LoadSelection", "loadLevel 1", "loadLevelSelectionAndLoseLife");
        Assert.Equal("LevelSelection", Scene);
        Assert.Equal(4, Data.lifes);
        Assert.Equal("14:59", lifeManager.Instance.timeRemainingText.text);
        Assert.Equal("4", lifeManager.Instance.hpCounter.text);
    }

    [Fact]
    public void AtFiveLivesTheTimeOverIsDropped()
    {
        // At the cap of 5 lives, the 20 minutes away are not carried over, so the counter stays
        // near zero.
        Saved(d => { d.dateLeftApp = DateTime.Now.AddMinutes(-20); d.timeFromPreviusLifeGained = TimeSpan.Zero; });
        Assert.Equal(5, Data.lifes);
        Assert.InRange(Minutes(Data.timeFromPreviusLifeGained), 0, 0.1f);
    }

    [Fact]
    public void WithNoLifeLeftALevelShowsItsPanelTheDwarfStaysAndLeavingCostsNothing()
    {
        Saved(d => d.lifes = 0);
        Level("1");
        Assert.True(Shown("noLifeLeft"));
        Do("moveDown");
        // Block (0,18,0) keeps its starting solidity of 3, so the dwarf did not dig while the
        // no-life panel was up.
        Assert.Equal(3, Block(0, 18, 0).solidity);

        Do("loadLevelSelectionAndLoseLife");
        // Leaving a level with 0 lives does not take the count below zero.
        Assert.Equal(0, Data.lifes);
    }

    [Theory]
    [InlineData("buyDynamiteWithGoldOnce", "gold", 20, "dynamite", 1)]
    [InlineData("buyDynamiteWithGoldFive", "gold", 20, "dynamite", 5)]
    [InlineData("buyDynamiteWithRubyOnce", "ruby", 20, "dynamite", 1)]
    [InlineData("buyDynamiteWithRubyFive", "ruby", 20, "dynamite", 5)]
    [InlineData("buyDynamiteWithEmeraldOnce", "emerald", 20, "dynamite", 1)]
    [InlineData("buyDynamiteWithEmeraldFive", "emerald", 20, "dynamite", 5)]
    [InlineData("buyDynamiteWithdiamondOnce", "diamond", 20, "dynamite", 1)]
    [InlineData("buyDynamiteWithDiamondFive", "diamond", 20, "dynamite", 5)]
    [InlineData("buyBreadGold", "gold", 20, "bread", 1)]
    [InlineData("buyBreadRuby", "ruby", 20, "breadRuby", 1)]
    [InlineData("buyBreadEmerald", "emerald", 20, "breadEmerald", 1)]
    [InlineData("buyBreadDiamond", "diamond", 20, "breadDiamond", 1)]
    [InlineData("exchangeRessourcesGold", "rainbowite", 25, "gold", 20)]
    [InlineData("exchangeRessourcesRuby", "rainbowite", 25, "ruby", 20)]
    [InlineData("exchangeRessourcesEmerald", "rainbowite", 25, "emerald", 20)]
    [InlineData("exchangeRessourcesDiamond", "rainbowite", 25, "diamond", 20)]
    public void EachShopButtonTradesAndIsRefusedWhenTheStockIsShort(string button, string paid, int price, string bought, int amount)
    {
        var cost = typeof(gameData).GetField(paid);
        var gain = typeof(gameData).GetField(bought);
        Saved(d => cost.SetValue(d, 30));
        int before = (int)gain.GetValue(Data);
        Do("LoadShop", button + " 20");
        Assert.Equal(30 - price, cost.GetValue(Data));
        Assert.Equal(before + amount, gain.GetValue(Data));

        Do(button + " 20");
        Assert.Equal(30 - price, cost.GetValue(Data));
        Assert.Equal(before + amount, gain.GetValue(Data));
    }

    [Fact]
    public void LivesAreBoughtBackWithRainbowiteOnlyWhenSomeAreMissingAndTheTextsFollow()
    {
        Saved(d => { d.rainbowite = 30; d.lifes = 5; });
        Do("LoadShop", "buyLifes 20");
        Assert.Equal(30, Data.rainbowite);

        // Lives are only bought when some are missing. At 5 lives the purchase was refused and the
        // rainbowite stayed at 30.
        Data.lifes = 2;
        Do("buyLifes 20");
        Assert.Equal(5, Data.lifes);
        Assert.Equal(10, Data.rainbowite);
        Assert.Equal("10", printRessourcesManager.Instance.rainbowiteText.text);
        // Restarting the game keeps the rainbowite at 10 and does not restore the 20 that was
        // spent.
        Game.Start();
        Assert.Equal(10, Data.rainbowite);
    }

    [Fact]
    public void PickaxeTiersAreBoughtInOrderWithTheirPriceAndShowColouredAgainWhenTheMenuOpens()
    {
        Saved(d => d.gold = 100);
        // Tier 2 is refused before tier 1 is owned. Tier 1 then costs 10 gold and raises damage to
        // 1.5.
        Do("LoadUpgrade", "buyNewTierGold2 10");
        Assert.Equal(-1, Data.actualTier);
        Do("buyNewTierGold1 10");
        Assert.Equal(0, Data.actualTier);
        Assert.Equal(90, Data.gold);
        Assert.Equal(1.5f, Data.damage);
        Assert.False(Shown("tier1Gold"));
        Assert.True(Shown("tier1GoldColored"));
        // With 90 gold left, the tier 2 purchase leaves the tier at 0.
        Do("buyNewTierGold2 100");
        Assert.Equal(0, Data.actualTier);

        Do("loadSceneLevelMenu", "LoadUpgrade");
        Assert.True(Shown("tier1GoldColored"));
        Assert.False(Shown("tier2GoldColored"));
        Assert.Equal(1.5f, Data.damage);
    }

    [Fact]
    public void TheStatsFollowTheTiersAloneWithTheRainbowiteBonusCountedOnce()
    {
        Saved(d => d.actualRainbowiteTier = 1);
        // Opening the upgrade menu twice must not add the rainbowite tier's 0.2 bonus twice.
        Do("LoadUpgrade", "loadSceneLevelMenu", "LoadUpgrade");
        var damage = new[] { 1, 1.5f, 1.5f, 1.5f, 2, 2, 2, 2.5f, 2.5f, 2.5f, 3, 3, 3 };
        var time = new[] { 0, 0, 2, 2, 2, 4, 4, 4, 6, 6, 6, 8, 8 };
        var behind = new[] { 0, 0, 0, 0.25f, 0.25f, 0.25f, 0.5f, 0.5f, 0.5f, 0.75f, 0.75f, 0.75f, 1 };
        // The tables are indexed by tier + 1. At tier 5, for example, index 6 expects damage 2.2,
        // timeAdd 4.2 and damageBehindBlock 0.7, compared to 4 decimal places.
        for (int tier = -1; tier <= 11; tier++)
        {
            Data.actualTier = tier;
            pickaxeTierManager.Instance.reevaluateDamage();
            pickaxeTierManager.Instance.reevaluateTimer();
            pickaxeTierManager.Instance.reevaluateDamageNextBlock();
            Assert.Equal(damage[tier + 1] + 0.2f, Data.damage, 4);
            Assert.Equal(time[tier + 1] + 0.2f, Data.timeAdd, 4);
            Assert.Equal(behind[tier + 1] + 0.2f, Data.damageBehindBlock, 4);
        }
    }

    [Fact]
    public void TheRainbowiteTierCostsTwentyMoreEachTime()
    {
        Saved(d => d.rainbowite = 50);
        Do("LoadUpgrade");
        Assert.Equal("20rbw", pickaxeTierManager.Instance.priceRainbowtePickaxeText.text);
        // With 50 rainbowite, the first tier costs 20 and leaves 30. That is below the new price
        // of 40, so the second purchase is refused.
        Do("buyRainbowiteTier");
        Assert.Equal(1, Data.actualRainbowiteTier);
        Assert.Equal(30, Data.rainbowite);
        Assert.Equal("40rbw", pickaxeTierManager.Instance.priceRainbowtePickaxeText.text);
        Do("buyRainbowiteTier");
        Assert.Equal(1, Data.actualRainbowiteTier);
    }

    [Fact]
    public void PacksArePaidInByTheStoreAndTheGoldToolPackOnlyOnce()
    {
        Do("LoadSelection", "loadnecessity");
        Assert.Equal("Minernecessity", Scene);
        // No button is wired to buyMinerNecessity, so the store script is found among
        // Engine.Scripts and called directly.
        Assert.Equal("no button calls buyMinerNecessity", Game.Do("buyMinerNecessity"));
        var store = Engine.Scripts.OfType<realBuyManager>().Single();
        store.buyMinerNecessity();
        Assert.Equal(600, Data.rainbowite);
        store.buyGoldToolbonus();
        // The second gold tool pack call has no effect. The totals show the pack counted once,
        // with the flag set.
        store.buyGoldToolbonus();
        store.buyRainbowite(50);
        Assert.Equal((830, 500, 1, true), (Data.rainbowite, Data.gold, Data.actualTier, Data.hasAlreadyGoldtoolPack));
        Assert.Equal("830", printRessourcesManager.Instance.rainbowiteText.text);

        Do("LoadUpgrade");
        // Tier 1 from the pack gives damage 1.5 and timeAdd 2, the same values as index 2 of the
        // stat tables.
        Assert.Equal((1.5f, 2f), (Data.damage, Data.timeAdd));
        Assert.True(Shown("tier2GoldColored"));
    }

    [Fact]
    public void EachButtonLoadsItsSceneAndTheHouseDwarfGlides()
    {
        // Several buttons open the same scene. Both LoadRainbow and loadRainbowPack lead to
        // RainbowitePack, and both shop and utility have two buttons.
        foreach (var (button, scene) in new[] { ("LoadShop", "ShopMenu"), ("loadExchange", "Exchange"), ("loadGemsPack", "Gems-Packs"),
            ("loadSkins", "SkinsMenu"), ("loadutility", "Utility"), ("loadRainbowPack", "RainbowitePack"), ("LoadRainbow", "RainbowitePack"),
            ("loadShopMenu", "ShopMenu"), ("LoadUtility", "Utility"), ("LoadUpgrade", "UpgradeMenu"), ("loadSceneLevelMenu", "LevelSelection"),
            ("LoadSelection", "LevelSelection"), ("LoadHouse", "House") })
        {
            Do(button);
            Assert.Equal(scene, Scene);
        }
        var dwarf = GameObject.Find("house dwarf").transform;
        // Right after setNewPosition the dwarf is still at x 2. It reaches (4, 2) only after one
        // second of waiting, so it moves over time rather than jumping.
        Do("setNewPosition 4 2 0");
        Assert.Equal(2, dwarf.position.x, 3);
        Do("wait 1");
        Assert.Equal(4, dwarf.position.x, 3);
        Assert.Equal(2, dwarf.position.y, 3);
    }
}
