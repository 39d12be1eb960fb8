using UnityEngine;

/// <summary>
/// A thunder, fire or acid area: an enemy that comes in is hit with the tower's model, and acid
/// (state 8) keeps hitting it every second through this area's EnemyEffect.
/// </summary>
public class EffectArea : MonoBehaviour
{
    public TowerModel mModel;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals("Enemy"))
        {
            if (mModel.state == 8)
            {
                GetComponent<EnemyEffect>().acidDamage(col.gameObject, mModel);
            }
            else
            {
                col.GetComponent<Enemy>().setAttack(mModel);
            }
        }
    }
}
