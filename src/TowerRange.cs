/*
 * Drives one tower from its trigger collider. While an enemy with health above 0 stays inside, the
 * tower locks onto a target, turns its weapon toward it, and fires through TowerAttack.InitAttack
 * once every timeAttack seconds. When the target leaves, dies or is deactivated, TurretShutdown
 * clears it and turns off the weapon visuals for the tower's state. The TowerModel built in Start
 * is reused for every shot.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class TowerRange : MonoBehaviour

{

	public int state;

	public GameObject weapon;

	private GameObject enemy;

	public float timeAttack;

	/// <summary>
	/// Time of the last shot. It is set in Start, so the first shot needs a full timeAttack
	/// interval after the tower appears.
	/// </summary>
	private float curTime;

	public int level = 1;

	public TowerModel mModel;

	// Use this for initialization

	private void Start()
	{
		this.curTime = Time.time;
		this.mModel = new TowerModel();
		this.mModel.level = this.level;
		this.mModel.state = this.state;
		this.mModel.speed = this.timeAttack;
		// The damage table is indexed from zero, so state and level must both be at least 1. For
		// example, state 3 and level 2 read Global.sTowerDamages[2][1].
		this.mModel.damage = Global.sTowerDamages[this.state - 1][this.level - 1];
		// The range object becomes a flat disc. Both x and z come from the old x scale, so x 10
		// becomes (12, 0.1, 12).
		base.transform.localScale = new Vector3(base.transform.localScale.x * 1.2f, 0.1f, base.transform.localScale.x * 1.2f);
	}

	// Update is called once per frame

	private void Update()
	{
		if (this.enemy != null && (!this.enemy.activeSelf || this.enemy.GetComponent<Enemy>().mModel.curHeath <= 0f))
		{
			this.TurretShutdown();
		}
	}

	private void DetectTarget(Collider col)
	{
		// A target is kept until it is cleared or deactivated, so other enemies in range are
		// ignored while it is valid.
		if (this.enemy == null || !this.enemy.activeSelf)
		{
			this.enemy = col.gameObject;
			// For state 7 the charge sound plays only while the particle size is still below the
			// firing threshold of 5.
			if (this.mModel != null && this.mModel.state == 7 && this.weapon.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().startSize < 5f)
			{
				AudioManager.Instance.PlayTowerInit(12);
			}
		}
	}

	private void MoveToTarget()
	{
		if (this.enemy && this.state != 10)
		{
			Vector3 position = this.enemy.transform.position;
			position.y += 4f;
			Quaternion rotation = this.weapon.transform.rotation;
			// The weapon turns toward a point 4 above the enemy, covering a Time.deltaTime * 10
			// fraction of the remaining angle on each call.
			Quaternion b = Quaternion.LookRotation((position - this.weapon.transform.position).normalized);
			rotation = Quaternion.Slerp(rotation, b, Time.deltaTime * 10f);
			if (this.state == 5)
			{
				// For state 5 the x and z components of the blended quaternion are replaced with
				// the base's.
				rotation.x = base.transform.rotation.x;
				rotation.z = base.transform.rotation.z;
				this.weapon.transform.rotation = rotation;
			}
			else
			{
				this.weapon.transform.rotation = rotation;
			}
		}
	}

	private void TurretShutdown()
	{
		this.enemy = null;
		if (this.state == 2)
		{
			this.weapon.transform.parent.GetChild(0).gameObject.SetActive(true);
		}
		else if (this.state == 3)
		{
			this.turnOffWeapon();
		}
		else if (this.state == 6 || this.state == 8)
		{
			this.turnOffWeapon();
		}
		else if (this.state == 7)
		{
			this.weapon.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
		}
	}

	private void turnOffWeapon()
	{
		if (this.state == 6 || this.state == 8)
		{
            GameObject.Find("MainSound").transform.GetChild(1).gameObject.SetActive(false);
			this.weapon.transform.GetChild(1).gameObject.SetActive(false);
		}
		else if (this.state == 3)
		{
            GameObject.Find("MainSound").transform.GetChild(2).gameObject.SetActive(false);
			this.weapon.transform.GetChild(2).gameObject.SetActive(false);
			this.weapon.transform.GetChild(0).GetComponent<LineRenderer>().enabled = false;
			if (this.level == 3)
			{
				this.weapon.transform.GetChild(4).gameObject.SetActive(false);
				this.weapon.transform.GetChild(3).GetComponent<LineRenderer>().enabled = false;
			}
		}
	}

	private void OnTriggerStay(Collider col)
	{
		if (col.tag.Equals("Enemy") && col.GetComponent<Enemy>().mModel.curHeath > 0f)
		{
			this.DetectTarget(col);
			this.MoveToTarget();
			this.UpdateWeapon();
		}
	}

	/// <summary>
	/// Any object tagged Enemy leaving the trigger clears the current target, and the next stay
	/// event picks one again.
	/// </summary>
	private void OnTriggerExit(Collider col)
	{
		if (col.tag.Equals("Enemy"))
		{
			this.TurretShutdown();
		}
	}

	private void UpdateWeapon()
	{
		// The tower fires when a full timeAttack has passed since curTime. For example, timeAttack
		// 2 after a shot at time 10 fires at time 12 or later. curTime is reset even when a state
		// 7 tower holds its fire.
		if (Time.time - this.curTime >= this.timeAttack)
		{
			Transform firePoint = null;
			if (this.state == 2)
			{
				firePoint = this.weapon.transform;
				base.StartCoroutine(this.turnOffWeaponAfter(0.2f));
			}
			else if (this.state == 3)
			{
				firePoint = this.weapon.transform.GetChild(0);
				this.weapon.transform.GetChild(2).gameObject.SetActive(true);
				if (this.level == 3)
				{
					this.weapon.transform.GetChild(4).gameObject.SetActive(true);
				}
				Vector3 position = this.enemy.transform.position;
				position.y += 4f;
				this.weapon.transform.GetChild(2).position = position;
				if (this.level == 3)
				{
					this.weapon.transform.GetChild(4).position = position;
				}
			}
			else if (this.state == 4)
			{
				firePoint = this.weapon.transform;
			}
			else if (this.state == 5 || (this.state == 9 && this.level <= 3))
			{
				firePoint = this.weapon.transform.GetChild(0).GetChild(0);
			}
			else if (this.state == 6 || this.state == 8 || (this.state == 9 && this.level >= 4) || this.state == 10)
			{
				this.weapon.transform.GetChild(1).gameObject.SetActive(true);
				firePoint = this.weapon.transform.GetChild(0);
				if (this.state == 10)
				{
					base.StartCoroutine(this.turnOffWeaponAfter(4.75f));
				}
			}
			else
			{
				firePoint = this.weapon.transform.GetChild(0);
			}
			// State 7 fires only after its particle size reaches 5, then resets it to 0. Growth is
			// 0.25 per second, capped near 7, so recharging takes about 20 seconds of an enemy
			// staying in range.
			if (this.state != 7 || (this.state == 7 && firePoint.GetChild(0).GetComponent<ParticleSystem>().startSize >= 5f))
			{
				TowerAttack.InitAttack(this.mModel, firePoint.gameObject, this.enemy);
				if (this.state == 7)
				{
					firePoint.GetChild(0).GetComponent<ParticleSystem>().startSize = 0f;
				}
			}
			this.curTime = Time.time;
		}
		// For state 2, parent child 0 is turned back on once half the interval has passed since
		// the last shot.
		if (this.state == 2 && Time.time - this.curTime >= this.timeAttack / 2f)
		{
			this.weapon.transform.parent.GetChild(0).gameObject.SetActive(true);
		}
		else if (this.state == 7 && this.weapon.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().startSize < 7f)
		{
			this.weapon.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().startSize += Time.deltaTime * 0.25f;
		}
	}

	/// <summary>
	/// Turns off the state 2 beam and parent child 0 after the delay, or the state 10 child 1. It
	/// runs even if a new target has been picked by then.
	/// </summary>
	private IEnumerator turnOffWeaponAfter(float time)
	{
		yield return new WaitForSeconds(time);

		if (this.state == 2)
		{
			this.weapon.transform.parent.GetChild(0).gameObject.SetActive(false);
			this.weapon.GetComponent<LineRenderer>().enabled = false;
		}
		else if (this.state == 10)
		{
			this.weapon.transform.GetChild(1).gameObject.SetActive(false);
		}
	}
}
