// The host's part, what Unity and the editor's scenes would give: builds the "Splash" and "Game" scenes and the
// Map and Tower prefabs with blank placeholders for art and sound, loads them and runs the frame loop.
// dotnet run --project example -- MAP SECONDS
using System;
using System.Linq;
using Game.Screen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    // The map placeholder's path markers in child order: Line, Line2 and Line3 each in walking order.
    static readonly (string tag, float x, float z)[] markers =
    {
        ("Line", 5, 5), ("Line2", 55, 5), ("Line3", 30, 5),
        ("Line", 5, 55), ("Line2", 55, 45), ("Line3", 30, 30),
        ("Line", 55, 55), ("Line2", 15, 45), ("Line3", 55, 30),
    };

    /// <summary>
    /// Tower slot positions on x and z; map() puts a TowerBase on layer 8 at each, six slots in
    /// all.
    /// </summary>
    static readonly (float x, float z)[] slots = { (12, 30), (12, 50), (30, 50), (48, 25), (22, 12), (40, 38) };

    public static void Setup(string prefsPath = "PlayerPrefs.txt")
    {
        PlayerPrefs.path = prefsPath;
        // Layer number 8 must stay the same as the slot.layer that map() gives each TowerBase
        // slot.
        LayerMask.layers["TowerBase"] = 8;
        // The Splash scene is a single root holding SplashManager; Main runs it for one second and
        // then prints the frame rate and the active scene it leaves.
        SceneManager.builders["Splash"] = () => node("Splash", null).AddComponent<SplashManager>();
        SceneManager.builders["Game"] = game;
    }

    static GameObject node(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // With no parent the object stays a scene root; the position is set after parenting, so x,
        // y and z are offsets from the parent.
        if (parent) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        T c = node(name, parent).AddComponent<T>();
        // Passing false builds the object hidden, as the plus labels, the alert and the two loop
        // sources are.
        c.gameObject.SetActive(active);
        return c;
    }

    static GameObject map()
    {
        GameObject map = node("Map", null);
        GameObject lines = node("Lines", map);
        // Each marker carries its list name as its tag; three markers to a tag give each path
        // three points, Line for example running (5,5), (5,55), (55,55).
        foreach (var m in markers) node(m.tag, lines, m.x, 0, m.z).tag = m.tag;
        node("Ground", map);
        node("Decor", map);
        GameObject bases = node("TowerBases", map);
        foreach (var s in slots)
        {
            GameObject slot = node("TowerBase", bases, s.x, 0, s.z);
            // Layer 8 matches the TowerBase layer registered in Setup.
            slot.layer = 8;
            slot.AddComponent<TowerBase>();
        }
        return map;
    }

    /// <summary>Turret (flash, weapon with children 0 to 4) and range, as TowerRange and TowerAttack reach them.</summary>
    static GameObject tower(int state)
    {
        // Turret is the tower's first child and Range its second; InitCanvas.initTower reads
        // GetChild(1) for the TowerRange, so this order must hold.
        GameObject tower = node("Tower" + state, null);
        GameObject turret = node("Turret", tower);
        node("Flash", turret);
        // Weapon sits 6 above the turret; its children end up Muzzle, Field, BeamHit, Muzzle2 and
        // BeamHit2 in that order.
        GameObject weapon = node("Weapon", turret, 0, 6, 0);
        weapon.AddComponent<LineRenderer>();
        GameObject muzzle = add<LineRenderer>("Muzzle", weapon).gameObject;
        add<ParticleSystem>("Charge", muzzle);
        node("Field", weapon).SetActive(false);
        node("BeamHit", weapon).SetActive(false);
        add<LineRenderer>("Muzzle2", weapon);
        node("BeamHit2", weapon).SetActive(false);
        TowerRange range = add<TowerRange>("Range", tower);
        range.state = state;
        range.timeAttack = 1;
        // Instantiate maps references that point inside the copied hierarchy, so each built
        // tower's range points at its own weapon, not this prefab's.
        range.weapon = weapon;
        Collider trigger = range.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        // Enemies carry a body radius of 1, so a range trigger of 10 meets an enemy whose centre
        // is within 11 on x and z.
        trigger.radius = 10;
        return tower;
    }

    static ObjectPooler pool(GameObject pools, GameObject template)
    {
        ObjectPooler pool = add<ObjectPooler>(template.name + "Pool", pools);
        template.transform.parent = pool.transform;
        // The template is kept inactive under its pool, so it never updates or meets triggers;
        // only the pool's copies are handed out.
        template.SetActive(false);
        pool.pooledObject = template;
        return pool;
    }

    static GameObject enemy(int level)
    {
        GameObject enemy = node("Enemy" + level, null);
        enemy.tag = "Enemy";
        // Speeds cycle with the level: level 1 walks 4, level 3 walks 6, level 4 walks 3, level 10
        // walks 5.
        enemy.AddComponent<Enemy>().speed = 3 + level % 4;
        // A non-trigger body, so range and area triggers detect it; the Enemy tag is what
        // EffectArea checks.
        enemy.AddComponent<Collider>().radius = 1;
        return enemy;
    }

    static GameObject effect(string name, float time)
    {
        GameObject effect = node(name, null);
        effect.AddComponent<EnemyEffect>().time = time;
        return effect;
    }

    static GameObject area(string name, float time)
    {
        GameObject area = effect(name, time);
        area.AddComponent<EffectArea>();
        Collider trigger = area.AddComponent<Collider>();
        trigger.isTrigger = true;
        // An area of radius 4 reaches an enemy whose centre is within 5 on x and z.
        trigger.radius = 4;
        return area;
    }

    static GameObject projectile(string name)
    {
        GameObject shot = node(name, null);
        shot.AddComponent<TurretSystem_Projectile>();
        return shot;
    }

    /// <summary>
    /// Names count from 1, so clips("Enemy", 7)[0] is Enemy1, the clip AudioManager.PlayEnemy(1)
    /// plays.
    /// </summary>
    static AudioClip[] clips(string name, int count) =>
        Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i }).ToArray();

    static void game()
    {
        GameObject mapPrefab = map();
        // All 27 map paths share the one prefab, so every map has the same paths and tower slots.
        for (int i = 1; i <= 27; i++) Resources.Register("Map/Map" + i, mapPrefab);
        // One prefab per tower state 1 to 10, the same count as the rows of Global.sTowerDamages.
        for (int s = 1; s <= 10; s++) Resources.Register("Tower/Tower" + s, tower(s));

        GameObject canvas = node("Canvas", null);
        GameObject plus = node("Plus", canvas);
        for (int i = 0; i < 3; i++) add<Text>("PlusLabel", plus, false);
        GameObject level = node("InitMap", null);
        // InitMap and InitCanvas must share this object: updatePrice reads the wave count through
        // GetComponent<InitMap>(), and Enemy and status find the screen by the name InitMap.
        level.AddComponent<InitMap>();
        InitCanvas screen = level.AddComponent<InitCanvas>();
        screen.mTextPrice = add<Text>("Coins", canvas);
        screen.mTextHeath = add<Text>("Health", canvas);
        screen.mTextWave = add<Text>("Wave", canvas);
        // The alert starts hidden; updateAlert shows it and hides it again three seconds later.
        screen.mTextAlert = add<Text>("Alert", canvas, false);
        screen.mTextAlert.gameObject.AddComponent<AlertText>();
        screen.mTextAlert.gameObject.AddComponent<Animator>();
        node("Pause", canvas);
        node("PlusPos", canvas, 640, 600);

        GameObject sound = node("MainSound", null);
        AudioManager audio = sound.AddComponent<AudioManager>();
        audio.mAudio = add<AudioSource>("OneShot", sound);
        add<AudioSource>("FireLoop", sound, false);
        add<AudioSource>("BeamLoop", sound, false);
        audio.gWarningClip = new AudioClip { name = "Warning" };
        audio.gCoinClip = new AudioClip { name = "Coin" };
        audio.enemyClips = clips("Enemy", 7);
        audio.towerInitClips = clips("Tower", 12);
        audio.effectClips = clips("Effect", 3);

        GameObject pools = node("ObjectPooler", null);
        ObjectPoolerManager manager = pools.AddComponent<ObjectPoolerManager>();
        // Pool index is level minus 1: enemyPooler[0] copies Enemy1.
        manager.enemyPooler = Enumerable.Range(1, 10).Select(l => pool(pools, enemy(l))).ToArray();
        manager.rocketPooler = pool(pools, projectile("Rocket"));
        manager.skillCannonPooler = pool(pools, projectile("Cannon"));
        manager.skillFlasmaPooler = pool(pools, projectile("Plasma"));
        manager.skillIcePooler = pool(pools, projectile("Ice"));
        manager.muzzleFlashPooler = pool(pools, effect("MuzzleFlash", 0.2f));
        manager.sparkPooler = pool(pools, effect("Spark", 0.5f));
        manager.effectIcePooler = pool(pools, effect("EffectIce", 0.5f));
        manager.bloodPooler = pool(pools, effect("Blood", 0.5f));
        manager.thunderPooler = pool(pools, area("Thunder", 1));
        manager.smallFirePooler = pool(pools, area("SmallFire", 1));
        manager.explosionAcidPooler = pool(pools, area("ExplosionAcid", 3));
        manager.smallIcePooler = pool(pools, effect("Ice2", 3));
        manager.effectRadarPooler = pool(pools, effect("Radar", 1));

        // The empty Enemy root is where Enemy.setState moves live enemies; once it has no active
        // children after the last enemy, Enemy.leave sets the win flag.
        node("Enemy", null);
        GameObject camera = node("Main Camera", null, 30, 30, 25);
        MoveCamera move = camera.AddComponent<MoveCamera>();
        // Both markers start at the camera's own position, since node's offsets are zero here.
        move.mTopPosPre = node("TopPos", camera).transform;
        move.mBottomPosPre = node("BottomPos", camera).transform;
    }

    /// <summary>What the screen shows, with the health of each enemy on the field.</summary>
    static string status(float second)
    {
        InitCanvas screen = GameObject.Find("InitMap").GetComponent<InitCanvas>();
        // The alert text is shown in the status only while its label is active.
        string alert = screen.mTextAlert.gameObject.activeSelf ? screen.mTextAlert.text : "";
        // Listchild keeps only active children, so enemies sent back to their pool drop out of the
        // count.
        var enemies = ValriroUtil.Listchild(GameObject.Find("Enemy")).Select(e => e.GetComponent<Enemy>().mModel.curHeath);
        return $"{second,4}s coins {screen.mTextPrice.text,4}  health {screen.mTextHeath.text,2}  wave {screen.mTextWave.text,5}  alert {alert,-10}  enemies {enemies.Count()} [{string.Join(" ", enemies)}]";
    }

    public static void Main(string[] args)
    {
        Setup();
        SceneManager.LoadScene("Splash");
        // Run(1) is 60 frames of 1/60 second each.
        Engine.Run(1);
        Console.WriteLine($"Splash: targetFrameRate {Application.targetFrameRate}, scene now \"{SceneManager.GetActiveScene().name}\"");

        Global.sMap = args.Length > 0 ? int.Parse(args[0]) : 1;
        // Default run length grows with the map: maps 1 to 9 run 50 seconds, 10 to 18 run 60, 19
        // and above 100.
        float seconds = args.Length > 1 ? float.Parse(args[1]) : Global.sMap > 18 ? 100 : Global.sMap > 9 ? 60 : 50;
        // The save key is KEY_SAVE followed by the map number, for example KEY_SAVE12; an empty
        // result is reported as a new level.
        string save = PlayerPrefs.GetString(Global.KEY_SAVE + Global.sMap);
        Console.WriteLine($"Map {Global.sMap}: " + (save == "" ? "new level" : "resuming " + save));
        SceneManager.LoadScene("Game");
        // Whole seconds only: each pass runs 60 frames then prints, so a length of 2.5 runs two
        // passes.
        for (int s = 1; s <= seconds; s++)
        {
            Engine.Run(1);
            Console.WriteLine(status(s));
        }
        Console.WriteLine($"won: {Global.sIsWin}  saved: {PlayerPrefs.GetString(Global.KEY_SAVE + Global.sMap)}");
    }
}
