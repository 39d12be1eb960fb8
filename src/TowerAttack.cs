/*
 * Turns one shot from a tower into its visible and damaging parts, keyed on TowerModel.state.
 * InitAttack stores the model, the firing object and the target in static fields, then runs
 * initFlash, initWeapon and initEffect in that order. Those three methods read only the static
 * fields, so each call overwrites the previous attack's data. initFlash places muzzle flashes and
 * beam lines, and initWeapon launches pooled projectiles toward the enemy. initEffect applies
 * direct damage through Enemy.setAttack, places hit effects, and starts looping sounds.
 */
using UnityEngine;



public class TowerAttack : MonoBehaviour

{

	/// <summary>
	/// These statics are shared by every tower, so they hold only the attack being set up by the
	/// current InitAttack call.
	/// </summary>
	private static GameObject mTower;

	private static GameObject mEnemy;

	private static TowerModel mModel;

	// Use this for initialization

	private void Start()
	{
	}

	/// <summary>
	/// Call this before the init methods, because they dereference mTower and mEnemy without
	/// checking. The model is passed both directly and through mModel, and the methods switch on
	/// mModel.
	/// </summary>
	public static void InitAttack(TowerModel model, GameObject tower, GameObject enemy)
	{
		TowerAttack.mTower = tower;
		TowerAttack.mEnemy = enemy;
		TowerAttack.mModel = model;
		TowerAttack.initFlash();
		TowerAttack.initWeapon(model);
		TowerAttack.initEffect(model);
	}

	/// <summary>
	/// Projectile towers (states 4, 5, 7 and ice at level 3 or less) take an object from their
	/// pool, place it at the fire point with the tower's rotation, and give it the target and
	/// model. Other states leave gameObject null.
	/// </summary>
	private static void initWeapon(TowerModel tower)
	{
		GameObject gameObject = null;
		if (TowerAttack.mModel != null)
		{
			switch (TowerAttack.mModel.state)
			{
			case 4:
			{
				AudioManager.Instance.PlayTowerInit(2);
				Vector3 position = TowerAttack.mTower.transform.GetChild(0).position;
				// Random.Range(0, 2) returns 0 or 1, so each rocket has an even chance of leaving
				// from child 0 or child 1 of the fire point.
				if (UnityEngine.Random.Range(0, 2) == 1)
				{
					position = TowerAttack.mTower.transform.GetChild(1).position;
				}
				gameObject = ObjectPoolerManager.Instance.rocketPooler.GetPooledObject();
				gameObject.transform.position = position;
				gameObject.transform.eulerAngles = TowerAttack.mTower.transform.eulerAngles;
				gameObject.GetComponent<TurretSystem_Projectile>().missileTarget = TowerAttack.mEnemy.transform;
				gameObject.GetComponent<TurretSystem_Projectile>().mModel = tower;
				break;
			}
			case 5:
				AudioManager.Instance.PlayTowerInit(5);
				gameObject = ObjectPoolerManager.Instance.skillCannonPooler.GetPooledObject();
				gameObject.transform.position = TowerAttack.mTower.transform.position;
				gameObject.transform.eulerAngles = TowerAttack.mTower.transform.eulerAngles;
				gameObject.GetComponent<TurretSystem_Projectile>().missileTarget = TowerAttack.mEnemy.transform;
				gameObject.GetComponent<TurretSystem_Projectile>().mModel = tower;
				break;
			case 7:
				AudioManager.Instance.PlayTowerInit(10);
				gameObject = ObjectPoolerManager.Instance.skillFlasmaPooler.GetPooledObject();
				gameObject.transform.position = TowerAttack.mTower.transform.position;
				gameObject.transform.eulerAngles = TowerAttack.mTower.transform.eulerAngles;
				gameObject.GetComponent<TurretSystem_Projectile>().missileTarget = TowerAttack.mEnemy.transform;
				gameObject.GetComponent<TurretSystem_Projectile>().mModel = tower;
				break;
			case 9:
				// Ice at level 4 and above only plays a sound here; its damage is handled in
				// initEffect.
				if (TowerAttack.mModel.level <= 3)
				{
					AudioManager.Instance.PlayTowerInit(3);
					gameObject = ObjectPoolerManager.Instance.skillIcePooler.GetPooledObject();
					gameObject.transform.position = TowerAttack.mTower.transform.position;
					gameObject.transform.eulerAngles = TowerAttack.mTower.transform.eulerAngles;
					gameObject.GetComponent<TurretSystem_Projectile>().missileTarget = TowerAttack.mEnemy.transform;
					gameObject.GetComponent<TurretSystem_Projectile>().mModel = tower;
				}
				else
				{
					AudioManager.Instance.PlayTowerInit(11);
				}
				break;
			}
		}
	}

	/// <summary>
	/// The flash point is jittered by up to 0.2 on each axis. For example, a tower at (10, 0, 5)
	/// flashes somewhere in x 9.8 to 10.2, y -0.2 to 0.2 and z 4.8 to 5.2.
	/// </summary>
	private static void initFlash()
	{
		Vector3 position = TowerAttack.mTower.transform.position;
		position.x += UnityEngine.Random.Range(-0.2f, 0.2f);
		position.y += UnityEngine.Random.Range(-0.2f, 0.2f);
		position.z += UnityEngine.Random.Range(-0.2f, 0.2f);
		if (TowerAttack.mModel != null)
		{
			switch (TowerAttack.mModel.state)
			{
			case 1:
			{
				AudioManager.Instance.PlayTowerInit(TowerAttack.mModel.state);
				GameObject pooledObject = ObjectPoolerManager.Instance.muzzleFlashPooler.GetPooledObject();
				pooledObject.transform.position = position;
				pooledObject.transform.eulerAngles = TowerAttack.mTower.transform.eulerAngles;
				break;
			}
			// State 2 ignores the jitter. It draws the fire point's LineRenderer from the tower to
			// the enemy, with the far end raised by 0 to 4.5 and shifted by up to 0.5 in x.
			// TowerRange disables this line again 0.2 seconds after firing.
			case 2:
				AudioManager.Instance.PlayTowerInit(8);
				position = TowerAttack.mTower.transform.position;
				TowerAttack.mTower.GetComponent<LineRenderer>().enabled = true;
				TowerAttack.mTower.GetComponent<LineRenderer>().SetPosition(0, position);
				position = TowerAttack.mEnemy.transform.position;
				position.y += UnityEngine.Random.Range(0f, 4.5f);
				position.x += UnityEngine.Random.Range(-0.5f, 0.5f);
				TowerAttack.mTower.GetComponent<LineRenderer>().SetPosition(1, position);
				break;
			// State 3 draws a beam to 4 above the enemy. At level 3 a second beam starts at the
			// parent's child 3 and ends at the same point.
			case 3:
				position = TowerAttack.mTower.transform.position;
				TowerAttack.mTower.GetComponent<LineRenderer>().enabled = true;
				TowerAttack.mTower.GetComponent<LineRenderer>().SetPosition(0, position);
				if (TowerAttack.mModel.level == 3)
				{
					position = TowerAttack.mTower.transform.parent.GetChild(3).position;
					TowerAttack.mTower.transform.parent.GetChild(3).GetComponent<LineRenderer>().enabled = true;
					TowerAttack.mTower.transform.parent.GetChild(3).GetComponent<LineRenderer>().SetPosition(0, position);
				}
				position = TowerAttack.mEnemy.transform.position;
				position.y += 4f;
				TowerAttack.mTower.GetComponent<LineRenderer>().SetPosition(1, position);
				if (TowerAttack.mModel.level == 3)
				{
					TowerAttack.mTower.transform.parent.GetChild(3).GetComponent<LineRenderer>().SetPosition(1, position);
				}
				break;
			case 5:
			{
				GameObject pooledObject = ObjectPoolerManager.Instance.sparkPooler.GetPooledObject();
				pooledObject.transform.position = position;
				pooledObject.transform.eulerAngles = TowerAttack.mTower.transform.eulerAngles;
				break;
			}
			case 9:
			{
				GameObject pooledObject = ObjectPoolerManager.Instance.effectIcePooler.GetPooledObject();
				pooledObject.transform.position = position;
				pooledObject.transform.eulerAngles = TowerAttack.mTower.transform.eulerAngles;
				break;
			}
			}
		}
	}

	/// <summary>
	/// Positions here start from the enemy. Most states call setAttack once per shot, and area
	/// effects receive the model so they can hit other enemies. States 2, 9 and 10 skip setAttack
	/// for some enemy model levels.
	/// </summary>
	private static void initEffect(TowerModel tower)
	{
		Vector3 position = TowerAttack.mEnemy.transform.position;
		GameObject gameObject = null;
		if (TowerAttack.mModel != null)
		{
			switch (TowerAttack.mModel.state)
			{
			case 1:
				TowerAttack.mEnemy.GetComponent<Enemy>().setAttack(tower);
				position.y += UnityEngine.Random.Range(0f, 4.5f);
				position.x += UnityEngine.Random.Range(-0.5f, 0.5f);
				// Enemy levels 1, 2, 3, 6 and 7 get a blood effect and all others get a spark. For
				// example, an enemy of level 4 gets a spark and one of level 2 gets blood.
				if (TowerAttack.mEnemy.GetComponent<Enemy>().mModel.level != 1 && TowerAttack.mEnemy.GetComponent<Enemy>().mModel.level != 2 && TowerAttack.mEnemy.GetComponent<Enemy>().mModel.level != 3 && TowerAttack.mEnemy.GetComponent<Enemy>().mModel.level != 6 && TowerAttack.mEnemy.GetComponent<Enemy>().mModel.level != 7)
				{
					GameObject pooledObject = ObjectPoolerManager.Instance.sparkPooler.GetPooledObject();
					pooledObject.transform.position = position;
					pooledObject.transform.eulerAngles = TowerAttack.mEnemy.transform.position;
					break;
				}
				gameObject = ObjectPoolerManager.Instance.bloodPooler.GetPooledObject();
				gameObject.transform.position = position;
				gameObject.transform.eulerAngles = TowerAttack.mEnemy.transform.position;
				break;
			case 2:
				AudioManager.Instance.PlayEffect(3);
				// Lightning plays its sound and thunder area for every enemy, but skips direct
				// damage when the enemy model level is 8.
				if (TowerAttack.mEnemy.GetComponent<Enemy>().mModel.level != 8)
				{
					TowerAttack.mEnemy.GetComponent<Enemy>().setAttack(tower);
				}
				position.y += UnityEngine.Random.Range(0f, 4.5f);
				position.x += UnityEngine.Random.Range(-0.5f, 0.5f);
				gameObject = ObjectPoolerManager.Instance.thunderPooler.GetPooledObject();
				gameObject.transform.position = position;
				// The thunder area gets the model, so it hits the enemies that come into it (EffectArea).
				gameObject.GetComponent<EffectArea>().mModel = tower;
				break;
			case 3:
				// A looping sound under MainSound is switched on only when the MusicSound
				// preference is 0. TowerRange.turnOffWeapon switches it off again when the tower
				// loses its target.
				if (PlayerPrefs.GetInt("MusicSound") == 0)
				{
					GameObject loopSound = GameObject.Find("MainSound").transform.GetChild(2).gameObject;
					if (!loopSound.activeSelf)
					{
						loopSound.SetActive(true);
					}
				}
				TowerAttack.mEnemy.GetComponent<Enemy>().setAttack(tower);
				break;
			case 6:
				if (PlayerPrefs.GetInt("MusicSound") == 0)
				{
					GameObject loopSound = GameObject.Find("MainSound").transform.GetChild(1).gameObject;
					if (!loopSound.activeSelf)
					{
						loopSound.SetActive(true);
					}
				}
				TowerAttack.mEnemy.GetComponent<Enemy>().setAttack(tower);
				position.y += 3f;
				gameObject = ObjectPoolerManager.Instance.smallFirePooler.GetPooledObject();
				gameObject.transform.position = position;
				gameObject.GetComponent<EffectArea>().mModel = tower;
				break;
			case 8:
				if (PlayerPrefs.GetInt("MusicSound") == 0)
				{
					GameObject loopSound = GameObject.Find("MainSound").transform.GetChild(1).gameObject;
					if (!loopSound.activeSelf)
					{
						loopSound.SetActive(true);
					}
				}
				TowerAttack.mEnemy.GetComponent<Enemy>().setAttack(tower);
				position.y += 3f;
				gameObject = ObjectPoolerManager.Instance.explosionAcidPooler.GetPooledObject();
				gameObject.transform.position = position;
				gameObject.GetComponent<EffectArea>().mModel = tower;
				break;
			case 9:
				// Ice from level 4 deals direct damage and parents a small ice effect to the
				// enemy, so the effect follows it until EnemyEffect.disable returns it to the
				// pool. Enemies of model level 6 are skipped.
				if (TowerAttack.mModel.level >= 4 && TowerAttack.mEnemy.GetComponent<Enemy>().mModel.level != 6)
				{
					TowerAttack.mEnemy.GetComponent<Enemy>().setAttack(tower);
					position.y += 3f;
					gameObject = ObjectPoolerManager.Instance.smallIcePooler.GetPooledObject();
					gameObject.transform.position = position;
					gameObject.transform.parent = TowerAttack.mEnemy.transform;
				}
				break;
			case 10:
				// State 10 skips enemies of model level 5. Otherwise it damages the enemy and
				// attaches a radar effect 5 above it.
				if (TowerAttack.mEnemy.GetComponent<Enemy>().mModel.level != 5)
				{
					TowerAttack.mEnemy.GetComponent<Enemy>().setAttack(tower);
					AudioManager.Instance.PlayTowerInit(7);
					position.y += 5f;
					gameObject = ObjectPoolerManager.Instance.effectRadarPooler.GetPooledObject();
					gameObject.transform.position = position;
					gameObject.transform.parent = TowerAttack.mEnemy.transform;
				}
				break;
			}
		}
	}
}
