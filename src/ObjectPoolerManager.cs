using UnityEngine;

/// <summary>
/// The pools of the level, on the "ObjectPooler" object; enemyPooler holds one pool an enemy level
/// (index level - 1).
/// </summary>
public class ObjectPoolerManager : MonoBehaviour
{
    public static ObjectPoolerManager Instance;

    public ObjectPooler[] enemyPooler;
    public ObjectPooler rocketPooler;
    public ObjectPooler skillCannonPooler;
    public ObjectPooler skillFlasmaPooler;
    public ObjectPooler skillIcePooler;
    public ObjectPooler muzzleFlashPooler;
    public ObjectPooler sparkPooler;
    public ObjectPooler effectIcePooler;
    public ObjectPooler bloodPooler;
    public ObjectPooler thunderPooler;
    public ObjectPooler smallFirePooler;
    public ObjectPooler explosionAcidPooler;
    public ObjectPooler smallIcePooler;
    public ObjectPooler effectRadarPooler;

    void Awake()
    {
        Instance = this;
    }
}
