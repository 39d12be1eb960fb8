/*
 * Runs whole levels: the splash's timed load of Home, a new game's map paths and starting values,
 * the default wave bonus per map, wave timing with alerts, spawns and coin bonuses, and the save
 * string written each wave and read on resume. A save holds three parts split by '@':
 * wave_health_coins, then slot_state_level* per tower, then one '_'-joined entry per enemy, with
 * the level second and ending in health, bar size, x and z.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void SplashSetsTheFrameRateAndLoadsHomeHalfASecondLater()
    {
        // targetFrameRate is static and outlives a test, so it is reset to -1 to prove the splash
        // sets 60.
        Application.targetFrameRate = -1;
        SceneManager.LoadScene("Splash");
        // At 0.45 s the rate is already 60 but Home is not loaded; by 0.55 s it is.
        Engine.Run(0.45f);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Engine.Run(0.1f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NewLevelLoadsMapOneReadsThePathsInChildOrderAndStartsFresh()
    {
        // Level 0 opens map 1 as a new game.
        play(0);
        Assert.Equal(1, Global.sMap);
        Assert.NotNull(GameObject.Find("Map"));
        // Each path's points follow its children's order: path one turns at (5, 55), path two at
        // (55, 45), path three at (30, 30).
        Assert.Equal(new[] { (5f, 5f), (5f, 55f), (55f, 55f) }, Map.mLinePoses.Select(p => (p.x, p.z)));
        Assert.Equal(new[] { (55f, 5f), (55f, 45f), (15f, 45f) }, Map.mLinePoses2.Select(p => (p.x, p.z)));
        Assert.Equal(new[] { (30f, 5f), (30f, 30f), (55f, 30f) }, Map.mLinePoses3.Select(p => (p.x, p.z)));
        // A new game starts with the coins of sBonusPlus[0][0], 20 health, wave 0 and a default
        // bonus of 5.
        Assert.Equal((Global.sBonusPlus[0][0], 20, 0, 5), (Global.sPrice, Global.sHeath, Global.sCurWave, Global.sBonusDefault));
    }

    [Theory]
    [InlineData(12, 50)]
    [InlineData(20, 100)]
    public void DefaultBonusGrowsFromMapTenAndIsCapped(int map, int bonus)
    {
        play(map);
        // Map 12 gives 50 and map 20 gives 100, where map 1 has 5.
        Assert.Equal(bonus, Global.sBonusDefault);
    }

    [Fact]
    public void WavesSpawnFromThePoolsWithAlertsAndPayTheBonus()
    {
        play(1);
        // WARNING shows by 5.1 s, and by 15.1 s one Enemy1 clone stands near the start of path one
        // with its Enemy1 sound played.
        Engine.Run(5.1f);
        Assert.Equal("WARNING", GameObject.Find("Alert").GetComponent<Text>().text);
        Engine.Run(10);
        GameObject first = Assert.Single(ValriroUtil.Listchild(GameObject.Find("Enemy")));
        Assert.Equal("Enemy1(Clone)", first.name);
        Assert.True((first.transform.position - Map.mLinePoses[0]).magnitude < 1);
        Assert.Contains(AudioManager.Instance.mAudio.played, c => c.name == "Enemy1");
        // By 32.1 s the wave is over: NEXT WAVE shows, and 10 coins are added to the starting 250,
        // labelled +10.
        Engine.Run(17);
        Assert.Equal("NEXT WAVE", GameObject.Find("Alert").GetComponent<Text>().text);
        Assert.Equal(250 + 10, Global.sPrice);
        Assert.Equal("+10", GameObject.Find("PlusLabel").GetComponent<Text>().text);
    }

    [Fact]
    public void FinalWaveSetsTheLastEnemyFlagOnceItHasSpawned()
    {
        // The save starts at wave 10 with 20 health, 250 coins and empty tower and enemy parts.
        play(1, "10_20_250@@");
        Engine.Run(14);
        Assert.Equal("FINAL WAVE", GameObject.Find("Alert").GetComponent<Text>().text);
        // The final-wave alert is up by 14 s, but the last-enemy flag waits until that wave's
        // enemies spawn, by 22 s, when the wave counter reads 11.
        Assert.False(Global.sIsLastEnemy);
        Engine.Run(8);
        Assert.True(Global.sIsLastEnemy);
        Assert.Equal(11, Global.sCurWave);
    }

    [Theory]
    [InlineData(1, "1_20_250@@", 10)]
    [InlineData(4, "1_20_300@@", 5)]
    [InlineData(19, "20_20_550@@", 100)]
    public void WaveBonusFallsBackToTheDefaultForZeroEntriesAndLateWaves(int map, string save, int bonus)
    {
        // Coins are the third '_' field with the trailing '@' marks trimmed: "1_20_250@@" gives
        // 250.
        int coins = int.Parse(save.Split('_')[2].TrimEnd('@'));
        play(map, save);
        Engine.Run(14);
        // After one wave: map 1 pays 10, map 4 has a zero entry and pays its default 5, and map 19
        // at wave 20 pays the default 100.
        Assert.Equal(coins + bonus, Global.sPrice);
    }

    [Fact]
    public void EachWaveFromTheFirstSavesTowersAndLivingEnemies()
    {
        play(1);
        tower(7, 1);
        Engine.Run(16);
        // Nothing is saved by 16 s; the first save comes with the next wave, by 32 s.
        Assert.Equal("", PlayerPrefs.GetString(Global.KEY_SAVE + 1));
        Engine.Run(16);
        // Expected: wave 1, 20 health, 250 coins; the state 7 level 1 tower in slot 0; three level
        // 1 enemies with full 20 health and bar 1 at z = 55. The uncharged plasma has dealt no
        // damage.
        Assert.Matches(@"^1_20_250@0_7_1\*@(2_1_1_20_1_[\d.]+_55\*){3}$", PlayerPrefs.GetString(Global.KEY_SAVE + 1));
    }

    [Fact]
    public void SavedLevelResumesCoinsTowersAndEnemiesWithHealthLeft()
    {
        // Resumes wave 2 with 15 health and 300 coins, a state 4 level 2 tower in slot 1, a level
        // 3 enemy with 40 health and bar 0.5 at (5, 30), and an enemy with 0 health.
        play(1, "2_15_300@1_4_2*@2_3_1_40_0.5_5_30*1_1_1_0_0_5_5*");
        Engine.Frame();
        Assert.Equal((300, 15, 2), (Global.sPrice, Global.sHeath, Global.sCurWave));
        TowerModel tower = slot(1).GetChild(0).GetChild(1).GetComponent<TowerRange>().mModel;
        Assert.Equal((4, 2), (tower.state, tower.level));
        // Only the enemy with health left is spawned.
        Enemy enemy = Assert.Single(ValriroUtil.Listchild(GameObject.Find("Enemy"))).GetComponent<Enemy>();
        // Full health 80 is absent from the save; it equals 40 / 0.5.
        Assert.Equal((3, 40f, 0.5f, 80f, 2), (enemy.mModel.level, enemy.mModel.curHeath, enemy.mModel.heathBarSize, enemy.mModel.heath, enemy.nextPos));
        Assert.True((enemy.transform.position - new Vector3(5, 0, 30)).magnitude < 0.5f);
        Engine.Run(14);
        // One wave later the label reads 3/11.
        Assert.Equal("3/11", screen.mTextWave.text);
    }
}
