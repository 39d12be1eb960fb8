/*
 * Checks enemy walking and tower combat by placing enemies and towers by level, health, state and
 * position, running Engine for set times, then reading health, positions, beam lines, sounds and
 * pooled effects. Each damage check is exact, so its number pins down how many hits land in the
 * run and which level exceptions apply.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
    [Fact]
    public void EnemyWalksItsPathCostsOneHealthAtTheEndAndTheLastKillWins()
    {
        quietField();
        Enemy walker = spawn(1, 20, 5, 5);
        walker.resetSpeed();
        Engine.Run(1);
        // After one second the walker is within 0.1 of (5, 0, 5 + speed), having moved straight
        // along +z at walker.speed units per second.
        Assert.True((walker.transform.position - new Vector3(5, 0, 5 + walker.speed)).magnitude < 0.1f);
        // 100 / speed seconds more allow 100 units of travel; by then the walker is inactive and
        // has cost one of 20 health points, shown as "19".
        Engine.Run(100 / walker.speed);
        Assert.False(walker.gameObject.activeSelf);
        Assert.Equal((19, "19"), (Global.sHeath, screen.mTextHeath.text));

        Enemy first = spawn(2, 20, 5, 5), last = spawn(2, 20, 5, 5);
        // With the last-enemy flag set, killing one of two enemies (20 damage on 20 health) is no
        // win while the other lives; killing the second is.
        Global.sIsLastEnemy = true;
        first.setAttack(new TowerModel { damage = 20 });
        Assert.False(Global.sIsWin);
        last.setAttack(new TowerModel { damage = 20 });
        Assert.True(Global.sIsWin);
    }

    [Fact]
    public void TowerKeepsOneTargetTurnsFiresAndSwitchesOffWhenItLeavesOrDies()
    {
        quietField();
        TowerRange range = tower(3, 3);
        Transform weapon = range.weapon.transform;
        GameObject beamSound = GameObject.Find("MainSound").transform.GetChild(2).gameObject;
        Enemy first = spawn(1, 1000, 10, 30), second = spawn(2, 1000, 14, 34);
        Engine.Run(3.05f);
        // In 3.05 s the first enemy takes three hits of 13, while the second, 4 units away in x
        // and z, takes none: the tower keeps its first target.
        Assert.Equal((1000 - 3 * 13f, 1000f), (first.mModel.curHeath, second.mModel.curHeath));
        // A y angle near 270 faces -x: with the stub's math, forward (-1, 0, 0) gives yaw
        // atan2(-1, 0) = -90 degrees, which eulerAngles reports as 270.
        Assert.InRange(weapon.eulerAngles.y, 265, 275);
        Assert.True(weapon.GetChild(0).GetComponent<LineRenderer>().enabled && weapon.GetChild(3).GetComponent<LineRenderer>().enabled);
        Assert.True(beamSound.activeSelf);

        // Once the target is moved far off, both beam lines (children 0 and 3) and the beam sound
        // must be off after a single frame.
        first.transform.position = new Vector3(50, 0, 5);
        Engine.Frame();
        Assert.False(weapon.GetChild(0).GetComponent<LineRenderer>().enabled || weapon.GetChild(3).GetComponent<LineRenderer>().enabled || beamSound.activeSelf);
        // Within 1.1 s the tower takes the second enemy as its new target.
        Engine.Run(1.1f);
        Assert.True(second.mModel.curHeath < 1000);
        Assert.True(beamSound.activeSelf);
        // 1000 damage on 1000 health kills it, and one frame later the beam and sound are off
        // again.
        second.setAttack(new TowerModel { damage = 1000 });
        Engine.Frame();
        Assert.False(weapon.GetChild(0).GetComponent<LineRenderer>().enabled || beamSound.activeSelf);
    }

    [Theory]
    [InlineData(1, 1, 1, 10)]   // hit-scan
    [InlineData(2, 1, 1, 16)]   // beam, then its thunder area
    [InlineData(2, 1, 8, 8)]    // level 8: the thunder area alone
    [InlineData(3, 1, 1, 6)]    // beam
    [InlineData(4, 1, 1, 40)]   // rocket reaching its target
    [InlineData(5, 1, 1, 30)]   // cannon
    [InlineData(6, 1, 1, 10)]   // fire, then its area
    [InlineData(7, 1, 1, 0)]    // plasma not yet charged
    [InlineData(8, 1, 1, 8)]    // acid, then the area's first hit
    [InlineData(9, 1, 1, 12)]   // ice projectile
    [InlineData(9, 4, 1, 34)]   // ice field
    [InlineData(9, 4, 6, 0)]    // the ice field skips level 6
    [InlineData(10, 1, 1, 20)]  // radar
    [InlineData(10, 1, 5, 0)]   // radar skips level 5
    public void EachTowerStateDealsItsTableDamageWithTheLevelExceptions(int state, int level, int enemyLevel, float damage)
    {
        quietField();
        tower(state, level);
        Enemy enemy = spawn(enemyLevel, 1000, 10, 30);
        Engine.Run(1.3f);
        // Each row fixes the exact sum of every hit landing within 1.3 s on an enemy of 1000
        // health; the rows with 0 check that nothing lands.
        Assert.Equal(1000 - damage, enemy.mModel.curHeath);
    }

    [Theory]
    [InlineData(3, "Blood(Clone)", "Spark(Clone)")]
    [InlineData(4, "Spark(Clone)", "Blood(Clone)")]
    public void HitScanBleedsSomeEnemyLevelsAndSparksOnTheRest(int enemyLevel, string shown, string notShown)
    {
        quietField();
        tower(1, 1);
        spawn(enemyLevel, 1000, 10, 30);
        Engine.Run(1.3f);
        // Only the enemy's level differs between rows: level 3 must show blood and no spark, level
        // 4 the reverse.
        Assert.NotNull(GameObject.Find(shown));
        Assert.Null(GameObject.Find(notShown));
    }

    [Fact]
    public void PlasmaFiresOnceChargedToFiveAndChargesAgain()
    {
        quietField();
        ParticleSystem charge = tower(7, 1).weapon.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>();
        // A startSize of 5 counts as fully charged, so the plasma fires within the run for 150,
        // and the size then restarts between 0.01 and 0.25.
        charge.startSize = 5;
        Enemy enemy = spawn(1, 1000, 10, 30);
        Engine.Run(1.3f);
        Assert.Equal(1000 - 150f, enemy.mModel.curHeath);
        Assert.InRange(charge.startSize, 0.01f, 0.25f);
    }

    [Fact]
    public void IceSlowsUntilTheLastIceEffectEndsAndEffectsReturnToThePooler()
    {
        quietField();
        tower(9, 4);
        Enemy enemy = spawn(1, 1000, 10, 30);
        Engine.Run(2.1f);
        // Moved out of range, the enemy gets no new ice, but the two Ice2 effects already attached
        // stay among its children.
        enemy.transform.position = new Vector3(50, 0, 5);
        GameObject[] ices = Enumerable.Range(0, enemy.transform.childCount).Select(i => enemy.transform.GetChild(i).gameObject).ToArray();
        Assert.Equal(new[] { "Ice2(Clone)", "Ice2(Clone)" }, ices.Select(i => i.name));
        Engine.Run(2.1f);
        // 2.1 s later the first ice has ended, inactive and parented back to ObjectPooler, yet
        // speed stays halved while the second ice runs.
        Assert.False(ices[0].activeSelf);
        Assert.Equal("ObjectPooler", ices[0].transform.parent.name);
        Assert.Equal(enemy.speed / 2, enemy.mModel.speed);
        Engine.Run(1);
        // One more second ends the second ice and restores full speed.
        Assert.Equal(enemy.speed, enemy.mModel.speed);
    }

    [Fact]
    public void AcidHitsAtOnceThenEverySecondWhileItsAreaLasts()
    {
        quietField();
        tower(8, 1);
        Enemy enemy = spawn(1, 1000, 10, 30);
        Engine.Run(1.1f);
        // Within 1.1 s the enemy loses 4 from the direct hit and 4 from the area's first hit.
        Assert.Equal(1000 - 4 - 4f, enemy.mModel.curHeath);
        enemy.transform.position = new Vector3(50, 0, 5);
        Engine.Run(1);
        // Although moved away, it loses 4 more in the next second, 12 in all.
        Assert.Equal(1000 - 12f, enemy.mModel.curHeath);
        Engine.Run(3);
        // After 3 more seconds the acid has ended, so the following 2 seconds cost nothing.
        float left = enemy.mModel.curHeath;
        Engine.Run(2);
        Assert.Equal(left, enemy.mModel.curHeath);
    }
}
