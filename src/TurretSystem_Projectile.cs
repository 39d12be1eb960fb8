using UnityEngine;

/// <summary>
/// A pooled rocket, cannon, plasma or ice shot that flies to its target and hits it with the
/// tower's model; ice also hangs a small ice effect on the enemy, which ends the slow.
/// </summary>
public class TurretSystem_Projectile : MonoBehaviour
{
    public Transform missileTarget;
    public TowerModel mModel;
    public float speed = 40f;

    void Update()
    {
        if (missileTarget == null || !missileTarget.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            return;
        }
        Vector3 direction = missileTarget.position - transform.position;
        float step = speed * Time.deltaTime;
        if (direction.magnitude > step)
        {
            transform.position = transform.position + direction.normalized * step;
            return;
        }
        missileTarget.GetComponent<Enemy>().setAttack(mModel);
        if (mModel.state == 9)
        {
            GameObject ice = ObjectPoolerManager.Instance.smallIcePooler.GetPooledObject();
            ice.transform.position = missileTarget.position;
            ice.transform.parent = missileTarget;
        }
        gameObject.SetActive(false);
    }
}
