/*
 * Sets up a tower-defence level: Awake creates the chosen map prefab, Start reads the three path
 * point lists, initGlobal resets the shared Global state or restores a saved game from
 * PlayerPrefs, and the map's wave table is loaded. Spawning then runs as a chain of coroutines.
 * startWave waits and begins the current wave, startGroupEnemy handles each group's alert, bonus
 * and save, initListEnemies staggers the group's lists, and initEnemies spawns pooled enemies.
 * After the final list, initEnemies triggers the next group or wave, and mGroupEnemies and
 * Global.sCurWave are the counters that move this chain forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InitMap : MonoBehaviour
{
    /// <summary>
    /// Parent object of the path markers, taken in Start from the first child of Map.
    /// </summary>
    GameObject lines;

    /// <summary>
    /// Number of waves in the loaded table; reaching it with Global.sCurWave sets the last-enemy
    /// flag.
    /// </summary>
    public int mWaveSize;
    public int sMap = 1;

    /// <summary>
    /// Index of the next group to launch within the current wave; startWave resets it to 0 and it
    /// rises by one after each group is launched.
    /// </summary>
    int mGroupEnemies;

    /// <summary>
    /// Wave table for the current map, chosen in Start and indexed by Global.sCurWave.
    /// </summary>
    List<WaveModel> mWaves;

    /// <summary>
    /// Sets the per-level Global values, then either starts fresh or rebuilds towers and enemies
    /// from the string intSaveData wrote. A restore looks up Map, so the map instance from Awake
    /// must already exist.
    /// </summary>
    void initGlobal()
    {
        // Screen height relative to 720 pixels, e.g. a 1080-pixel screen gives 1.5.
        Global.rateScreen = Screen.height / 720.0f;
        // Default wave bonus is 5 below map 10, otherwise 30 plus 10 per map past 10, capped at
        // 100; e.g. map 12 gives 50, and map 18 gives 110, which is capped to 100.
        if (Global.sMap >= 10)
        {
            Global.sBonusDefault = 30 + (Global.sMap - 10) * 10;
            if (Global.sBonusDefault > 100) Global.sBonusDefault = 100;
        }
        else Global.sBonusDefault = 5;

        Time.timeScale = 1.0f;
        Global.sIsLastEnemy = false;
        Global.sIsWin = false;
        Global.isPressed = false;

        // The key is KEY_SAVE followed by the map number, so each map keeps its own save.
        string init = PlayerPrefs.GetString(Global.KEY_SAVE + Global.sMap);
        if (init.Equals(string.Empty))
        {
            // With no save, starting money is this map's first bonus entry, with 20 health and
            // wave 0.
            Global.sPrice = Global.sBonusPlus[Global.sMap - 1][0];
            Global.sHeath = 20;
            Global.sCurWave = 0;
        }
        else
        {
            Transform mTowerPos = GameObject.Find("Map").transform.GetChild(3);

            // The save has the form wave_health_price, then '@' and the tower records, then '@'
            // and the enemy records; each record ends in '*'. The fields are read in the order
            // intSaveData writes them.
            string[] kDt = init.Split('@')[0].Split('_');
            string[] kTower = init.Split('@')[1].Split('*');
            string[] kEnemy = init.Split('@')[2].Split('*');

            Global.sPrice = int.Parse(kDt[2]);
            Global.sHeath = int.Parse(kDt[1]);
            Global.sCurWave = int.Parse(kDt[0]); 

            if (!kTower.Equals(string.Empty))
            {
                // Length - 1 skips the empty piece left after the trailing '*'.
                for (int i = 0; i < kTower.Length - 1; i++)
                {
                    string[] tower = kTower[i].Split('_');
                    // A tower record holds the slot index under the tower-position object, then
                    // the state and the level.
                    GetComponent<InitCanvas>().initTower(true, mTowerPos.GetChild(int.Parse(tower[0])).gameObject, int.Parse(tower[1]), int.Parse(tower[2]));
                }
            }
            if (!kEnemy.Equals(string.Empty))
            {
                for (int i = 0; i < kEnemy.Length - 1; i++)
                {
                    string[] enemy = kEnemy[i].Split('_');
                    EnemyModel model = new EnemyModel();
                    model.nextPos = int.Parse(enemy[0]);
                    model.level = int.Parse(enemy[1]);
                    model.line = int.Parse(enemy[2]);
                    model.curHeath = float.Parse(enemy[3]);
                    model.heathBarSize = float.Parse(enemy[4]);
                    model.posX = float.Parse(enemy[5]);
                    model.posZ = float.Parse(enemy[6]);                   
                    // Only enemies saved with health left are respawned, and they pass isEmpty as
                    // false, while wave spawns pass true.
                    if (model.curHeath > 0)
                    {
                        initEnemy(model, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Awake runs before Start, so the map exists when Start and initGlobal find it by name; the
    /// clone is renamed Map for that lookup. Map 0 falls back to map 1.
    /// </summary>
    void Awake()
    {
        if (Global.sMap == 0)
        {
            Global.sMap = 1;
        }
        GameObject mMap = Instantiate(Resources.Load("Map/Map"+Global.sMap, typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
        mMap.name = "Map";
    }
   

    // Use this for initialization
    void Start()
    {      
        // Path points come from the first child of Map and are split by tag into three lists in
        // child order. This happens before initGlobal restores any enemies.
        lines = GameObject.Find("Map").transform.GetChild(0).gameObject;

        Map.mLinePoses = new List<Vector3>();
        for (int i = 0; i < lines.transform.childCount; i++)
        {
            if (lines.transform.GetChild(i).tag.Equals("Line"))
                Map.mLinePoses.Add(lines.transform.GetChild(i).position);
        }

        Map.mLinePoses2 = new List<Vector3>();
        for (int i = 0; i < lines.transform.childCount; i++)
        {
            if (lines.transform.GetChild(i).tag.Equals("Line2"))
                Map.mLinePoses2.Add(lines.transform.GetChild(i).position);
        }

        Map.mLinePoses3 = new List<Vector3>();
        for (int i = 0; i < lines.transform.childCount; i++)
        {
            if (lines.transform.GetChild(i).tag.Equals("Line3"))
                Map.mLinePoses3.Add(lines.transform.GetChild(i).position);
        }

        // Global.sCurWave must be loaded from the save before the wave chain starts, so that play
        // resumes at the saved wave.
        initGlobal();

        // Picks the wave table for maps 1 to 27.
        switch (Global.sMap)
        {
            case 1:
                mWaves = InitMapData.map1();
                break;
            case 2:
                mWaves = InitMapData.map2();
                break;
            case 3:
                mWaves = InitMapData.map3();
                break;
            case 4:
                mWaves = InitMapData.map4();
                break;
            case 5:
                mWaves = InitMapData.map5();
                break;
            case 6:
                mWaves = InitMapData.map6();
                break;
            case 7:
                mWaves = InitMapData.map7();
                break;
            case 8:
                mWaves = InitMapData.map8();
                break;
            case 9:
                mWaves = InitMapData.map9();
                break;
            case 10:
                mWaves = InitMapData.map10();
                break;
            case 11:
                mWaves = InitMapData.map11();
                break;
            case 12:
                mWaves = InitMapData.map12();
                break;
            case 13:
                mWaves = InitMapData.map13();
                break;
            case 14:
                mWaves = InitMapData.map14();
                break;
            case 15:
                mWaves = InitMapData.map15();
                break;
            case 16:
                mWaves = InitMapData.map16();
                break;
            case 17:
                mWaves = InitMapData.map17();
                break;
            case 18:
                mWaves = InitMapData.map18();
                break;
            case 19:
                mWaves = InitMapData.map19();
                break;
            case 20:
                mWaves = InitMapData.map20();
                break;
            case 21:
                mWaves = InitMapData.map21();
                break;
            case 22:
                mWaves = InitMapData.map22();
                break;
            case 23:
                mWaves = InitMapData.map23();
                break;
            case 24:
                mWaves = InitMapData.map24();
                break;
            case 25:
                mWaves = InitMapData.map25();
                break;
            case 26:
                mWaves = InitMapData.map26();
                break;
            case 27:
                mWaves = InitMapData.map27();
                break;
            default:                
                break;
        }
        mWaveSize = mWaves.Count;

        // Starts the spawn chain, which waits 5 seconds before the first group.
        StartCoroutine(startWave());

        GetComponent<InitCanvas>().updatePrice(1);
        Ads.Instance.hideBanner();
    }  

    /// <summary>
    /// Resets the group counter, waits 5 seconds, then launches the first group of the current
    /// wave. Once every wave has run, nothing more is started.
    /// </summary>
    IEnumerator startWave()
    {        
        mGroupEnemies = 0;
        yield return new WaitForSeconds(5);
        if (Global.sCurWave < mWaves.Count)
        {
            WaveModel fWave = mWaves[Global.sCurWave];
            StartCoroutine(startGroupEnemy(fWave));
        }
    }

    /// <summary>
    /// Launches group mGroupEnemies of fWave. A wave's first group also plays the warning, shows
    /// the alert, saves progress and pays the wave bonus.
    /// </summary>
    IEnumerator startGroupEnemy(WaveModel fWave)
    {
        // Only the very first group of the level skips the group's own delay.
        if (Global.sCurWave == 0 && mGroupEnemies == 0)
        {
        }
        else
        {
            yield return new WaitForSeconds(fWave.enemies[mGroupEnemies].time);
        }

        if (mGroupEnemies == 0)
        {
            AudioManager.Instance.PlayGWarning();

            // Before wave 0 the warning delay depends on the map: 10 seconds up to map 9 and 20
            // above it. Maps above 18 run both the 40- and the 20-second waits, 60 seconds in all.
            if (Global.sCurWave == 0)
            {
                GetComponent<InitCanvas>().updateAlert("WARNING");
                if (Global.sMap > 18)
                {
                    yield return new WaitForSeconds(40.0f);
                }
                if (Global.sMap > 9)
                {
                    yield return new WaitForSeconds(20.0f);
                }
                else
                {
                    yield return new WaitForSeconds(10.0f);
                } 
            }
            else
            {
                // The alert reads NEXT WAVE, or FINAL WAVE for the last entry of mWaves.
                if (Global.sCurWave < mWaves.Count - 1)
                {
                    GetComponent<InitCanvas>().updateAlert("NEXT WAVE");
                }
                else if (Global.sCurWave == mWaves.Count - 1)
                {
                    GetComponent<InitCanvas>().updateAlert("FINAL WAVE");
                }
            }
            GetComponent<InitCanvas>().updatePrice(1);
            // Saves at the start of every wave after the first, before this wave's bonus is added.
            intSaveData();
            if (Global.sCurWave > 0)
            {
                int pricePlus = Global.sBonusDefault;
                // The bonus comes from sBonusPlus for this map. A zero entry or a wave above 19
                // falls back to sBonusDefault, e.g. a zero entry on map 12 pays 50.
                if (Global.sCurWave > 19 || Global.sBonusPlus[Global.sMap - 1][Global.sCurWave] == 0)
                {
                    pricePlus = Global.sBonusDefault;
                }
                else pricePlus = Global.sBonusPlus[Global.sMap - 1][Global.sCurWave];

                Global.sPrice += pricePlus;
                GetComponent<InitCanvas>().updatePrice(3);

                AudioManager.Instance.PlayGCoin();

                // Shows +bonus on the first inactive label under the canvas's first child and
                // moves it to the canvas's seventh child. If every label is active, none is shown.
                Transform mPlus = GameObject.Find("Canvas").transform.GetChild(0);
                for (int i = 0; i < mPlus.childCount; i++)
                {
                    if (!mPlus.GetChild(i).gameObject.activeSelf)
                    {
                        mPlus = mPlus.GetChild(i);
                        mPlus.GetComponent<Text>().text = "+" + pricePlus;
                        mPlus.gameObject.SetActive(true);
                        mPlus.position = GameObject.Find("Canvas").transform.GetChild(6).position;
                        break;
                    }
                }
            }
        }
        // isLast tells the spawn chain that finishing this group ends the wave.
        bool isLast = false; 
        if (mGroupEnemies == fWave.enemies.Count - 1)
        {
            isLast = true;
        }
        StartCoroutine(initListEnemies(fWave.enemies[mGroupEnemies].enemies, isLast));
        // Incremented after the group's coroutine has started. Its spawns yield first, so by the
        // time they finish and launch the next group, the index already points at that group.
        mGroupEnemies++;
    }

    /// <summary>
    /// Waits each list's timeEnemies before starting it, so lists begin one after another while
    /// their spawns may overlap. Only the last list carries the flag that continues the chain.
    /// </summary>
    IEnumerator initListEnemies(List<EnemiesModel> items, bool isLastGroup)
    {
        bool isLastListEnemy = false;
        for (int i = 0; i < items.Count; i++)
        {
            yield return new WaitForSeconds(items[i].timeEnemies);
            if (i == items.Count - 1)
            {
                isLastListEnemy = true;
            }
            StartCoroutine(initEnemies(items[i], isLastGroup, isLastListEnemy));
        }
    }

    /// <summary>
    /// Spawns item.size copies of item.enemy, timeEnemy seconds apart, with no wait before the
    /// first. The last list of a group then launches the next group, or, for the last group,
    /// advances Global.sCurWave and restarts startWave.
    /// </summary>
    IEnumerator initEnemies(EnemiesModel item, bool isLastGroup, bool isLastListEnemies)
    {
        for (int i = 0; i < item.size; i++)
        {
            if (i != 0)
            {
                yield return new WaitForSeconds(item.timeEnemy);
            }
            initEnemy(item.enemy, true);
        }

        if (isLastListEnemies)
        {
            if (isLastGroup)
            {
                Global.sCurWave++;
                StartCoroutine(startWave());
                
                // Reaching mWaveSize means no wave remains, so sIsLastEnemy is set.
                if (Global.sCurWave == mWaveSize)
                {
                    Global.sIsLastEnemy = true;
                }
            }
            else
            {
                WaveModel fWave = mWaves[Global.sCurWave];
                StartCoroutine(startGroupEnemy(fWave));
            }
        }
    }

    /// <summary>
    /// Writes the per-map save string that initGlobal reads back. Nothing is written during wave 0.
    /// </summary>
    public void intSaveData()
    {
        if (Global.sCurWave > 0)
        {
            string kSave = string.Empty;
            kSave += Global.sCurWave + "_" + Global.sHeath + "_" + Global.sPrice + "@";
            Transform mTowerPos = GameObject.Find("Map").transform.GetChild(3);
            for (int i = 0; i < mTowerPos.childCount; i++)
            {
                if (mTowerPos.GetChild(i).childCount > 0)
                {
                    // Only occupied slots on the TowerBase layer are saved, with the TowerModel
                    // read from a fixed child path of the tower.
                    if (mTowerPos.GetChild(i).gameObject.layer.Equals(LayerMask.NameToLayer("TowerBase")))
                    {
                        TowerModel model = mTowerPos.GetChild(i).GetChild(0).GetChild(1).GetComponent<TowerRange>().mModel;
                        kSave += i + "_" + model.state + "_" + model.level + "*";
                    }
                }
            }
            kSave += "@";
            // Each child of the Enemy object is saved with its next path index, level, line,
            // health, health-bar size and X/Z position; Y is not stored.
            List<GameObject> objEnemies = ValriroUtil.Listchild(GameObject.Find("Enemy"));
            for (int i = 0; i < objEnemies.Count; i++)
            {
                EnemyModel model = objEnemies[i].GetComponent<Enemy>().mModel;
                kSave += objEnemies[i].GetComponent<Enemy>().nextPos + "_" + model.level + "_" + model.line + "_" + model.curHeath+ "_" + model.heathBarSize + "_" + objEnemies[i].transform.position.x + "_" + objEnemies[i].transform.position.z + "*";
            }
            PlayerPrefs.SetString(Global.KEY_SAVE + Global.sMap, kSave);
        }
    }

    /// <summary>
    /// Takes a pooled object for the enemy's level (level 1 uses pool 0) and applies the model. It
    /// then plays a sound chosen by level; levels outside 1 to 10 play none.
    /// </summary>
    void initEnemy(EnemyModel enemy, bool isEmpty)
    {
        GameObject obj = ObjectPoolerManager.Instance.enemyPooler[enemy.level - 1].GetPooledObject();
        obj.GetComponent<Enemy>().setState(enemy, isEmpty);
        switch (enemy.level)
        {
            case 1: AudioManager.Instance.PlayEnemy(1);
                break;
            case 2: AudioManager.Instance.PlayEnemy(1);
                break;
            case 3: AudioManager.Instance.PlayEnemy(1);
                break;
            case 4: AudioManager.Instance.PlayEnemy(2);
                break;
            case 5: AudioManager.Instance.PlayEnemy(2);
                break;
            case 6: AudioManager.Instance.PlayEnemy(3);
                break;
            case 7: AudioManager.Instance.PlayEnemy(4);
                break;
            case 8: AudioManager.Instance.PlayEnemy(5);
                break;
            case 9: AudioManager.Instance.PlayEnemy(6);
                break;
            case 10: AudioManager.Instance.PlayEnemy(7);
                break;
        }
    }
}
