using System;
using System.Collections.Generic;

/// <summary>
/// The waves of maps 1 to 27. Map N has 10 + N waves; enemy levels rise with the map and the wave,
/// health with the wave, and the sub-lists take turns on lines 1, 2 and 3.
/// </summary>
public class InitMapData
{
    public static List<WaveModel> map1() { return build(1); }
    public static List<WaveModel> map2() { return build(2); }
    public static List<WaveModel> map3() { return build(3); }
    public static List<WaveModel> map4() { return build(4); }
    public static List<WaveModel> map5() { return build(5); }
    public static List<WaveModel> map6() { return build(6); }
    public static List<WaveModel> map7() { return build(7); }
    public static List<WaveModel> map8() { return build(8); }
    public static List<WaveModel> map9() { return build(9); }
    public static List<WaveModel> map10() { return build(10); }
    public static List<WaveModel> map11() { return build(11); }
    public static List<WaveModel> map12() { return build(12); }
    public static List<WaveModel> map13() { return build(13); }
    public static List<WaveModel> map14() { return build(14); }
    public static List<WaveModel> map15() { return build(15); }
    public static List<WaveModel> map16() { return build(16); }
    public static List<WaveModel> map17() { return build(17); }
    public static List<WaveModel> map18() { return build(18); }
    public static List<WaveModel> map19() { return build(19); }
    public static List<WaveModel> map20() { return build(20); }
    public static List<WaveModel> map21() { return build(21); }
    public static List<WaveModel> map22() { return build(22); }
    public static List<WaveModel> map23() { return build(23); }
    public static List<WaveModel> map24() { return build(24); }
    public static List<WaveModel> map25() { return build(25); }
    public static List<WaveModel> map26() { return build(26); }
    public static List<WaveModel> map27() { return build(27); }

    static List<WaveModel> build(int map)
    {
        List<WaveModel> waves = new List<WaveModel>();
        for (int w = 0; w < 10 + map; w++)
        {
            WaveModel wave = new WaveModel();
            wave.enemies = new List<GroupEnemiesModel>();
            // Odd waves come in two groups, and every third group brings a second sub-list.
            for (int g = 0; g <= w % 2; g++)
            {
                GroupEnemiesModel group = new GroupEnemiesModel();
                group.time = 8f;
                group.enemies = new List<EnemiesModel>();
                // A group brings a second sub-list when wave plus group leaves 2 after dividing by
                // 3; that second sub-list gets timeEnemies 2, the first 0.
                for (int s = 0; s <= ((w + g) % 3 == 2 ? 1 : 0); s++)
                {
                    EnemiesModel list = new EnemiesModel();
                    // Sub-lists grow by one enemy every three waves: waves 0 to 2 bring 3, waves 3
                    // to 5 bring 4.
                    list.size = 3 + w / 3;
                    list.timeEnemies = 2f * s;
                    list.timeEnemy = 1.5f;
                    list.enemy = new EnemyModel();
                    // Level rises by one every three maps and every four waves, capped at 10 to
                    // match the ten enemy pools; map 4 wave 5 gives 1 + 1 + 1 = 3, and late waves
                    // of map 27 reach the cap.
                    list.enemy.level = Math.Min(10, 1 + (map - 1) / 3 + (w + s) / 4);
                    // Level 3 in wave 5 gives 60 + 50 = 110 health.
                    list.enemy.heath = 20 * list.enemy.level + 10 * w;
                    list.enemy.line = 1 + (w + g + s) % 3;
                    group.enemies.Add(list);
                }
                wave.enemies.Add(group);
            }
            waves.Add(wave);
        }
        return waves;
    }
}
