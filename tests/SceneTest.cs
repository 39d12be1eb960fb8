using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from the example's scenes with a fresh PlayerPrefs file and idle devices.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Setup(Path.GetTempFileName());
        Input.mouseHeld = false;
        Input.axes.Clear();
        Input.touches.Clear();
    }

    protected static void play(int map, string save = null)
    {
        if (save != null) PlayerPrefs.SetString(Global.KEY_SAVE + map, save);
        Global.sMap = map;
        SceneManager.LoadScene("Game");
        Engine.Frame();
    }

    /// <summary>Map 1 resumed after its last wave: no wave spawns, the field is the test's.</summary>
    protected static void quietField() => play(1, "11_20_250@@");

    protected static InitCanvas screen => GameObject.Find("InitMap").GetComponent<InitCanvas>();

    protected static Transform slot(int index) => GameObject.Find("Map").transform.GetChild(3).GetChild(index);

    /// <summary>An enemy from its pool, standing still at (x, z).</summary>
    protected static Enemy spawn(int level, float heath, float x, float z)
    {
        Enemy enemy = ObjectPoolerManager.Instance.enemyPooler[level - 1].GetPooledObject().GetComponent<Enemy>();
        enemy.setState(new EnemyModel { level = level, heath = heath, line = 1 }, true);
        enemy.mModel.speed = 0;
        enemy.transform.position = new Vector3(x, 0, z);
        return enemy;
    }

    /// <summary>A tower built in slot 0, at (12, 30), as InitMap rebuilds saved towers.</summary>
    protected static TowerRange tower(int state, int level)
    {
        screen.initTower(true, slot(0).gameObject, state, level);
        return slot(0).GetChild(0).GetChild(1).GetComponent<TowerRange>();
    }
}
