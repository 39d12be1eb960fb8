/*
 * A pooled effect that attaches to an enemy. Each time it is enabled it schedules disable after
 * time seconds, which moves it back under the ObjectPooler transform found in Start and
 * deactivates it. acidDamage starts a coroutine that calls setAttack on the enemy once per second
 * while both the enemy and this effect stay active.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class EnemyEffect : MonoBehaviour

{

	private Transform mPooler;

	public float time = 3f;

	// Use this for initialization

	private void Start()
	{
		this.mPooler = GameObject.Find("ObjectPooler").transform;
	}

	private void OnEnable()
	{
		base.CancelInvoke();
		base.Invoke("disable", this.time);
	}

	public void disable()
	{
		base.CancelInvoke();
		// resetSpeed runs only for an active Ice2 clone, and only when ValriroUtil.Listchild on
		// the parent with that name gives 1 or less.
		if (base.gameObject.activeSelf && base.gameObject.name.Equals("Ice2(Clone)") && ValriroUtil.Listchild(base.transform.parent.gameObject, "Ice2(Clone)") <= 1)
		{
			base.transform.parent.GetComponent<Enemy>().resetSpeed();
		}
		base.transform.parent = this.mPooler;
		base.gameObject.SetActive(false);
	}

	public void acidDamage(GameObject enemy, TowerModel model)
	{
		if (base.gameObject.activeSelf && enemy.activeSelf)
		{
			base.StartCoroutine(this.acidDamageEverySecond(enemy, model));
		}
	}

	public IEnumerator acidDamageEverySecond(GameObject enemy, TowerModel model)
	{
		while (enemy.activeSelf && base.gameObject.activeSelf)
		{
			enemy.GetComponent<Enemy>().setAttack(model);
			yield return new WaitForSeconds(1f);

		}
	}
}
