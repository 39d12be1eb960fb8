using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pooled enemy walking its path under "Enemy". It keeps its own copy of the wave's model, leaves
/// the field when it dies or reaches the end, and sets Global.sIsWin when it was the last one.
/// </summary>
public class Enemy : MonoBehaviour
{
    public float speed;
    public EnemyModel mModel;
    public int nextPos;

    List<Vector3> mPath;
    Transform mPool;

    /// <summary>
    /// isEmpty true starts a new enemy at the path's start; false restores a saved one at its
    /// position, path point and health.
    /// </summary>
    public void setState(EnemyModel model, bool isEmpty)
    {
        mModel = new EnemyModel();
        mModel.level = model.level;
        mModel.line = model.line;
        mModel.speed = speed;
        if (model.line == 2) mPath = Map.mLinePoses2;
        else if (model.line == 3) mPath = Map.mLinePoses3;
        else mPath = Map.mLinePoses;

        mPool = transform.parent;
        transform.parent = GameObject.Find("Enemy").transform;
        if (isEmpty)
        {
            transform.position = mPath[0];
            nextPos = 1;
            mModel.heath = model.heath;
            mModel.curHeath = model.heath;
            mModel.heathBarSize = 1;
        }
        else
        {
            transform.position = new Vector3(model.posX, mPath[0].y, model.posZ);
            nextPos = model.nextPos;
            // The bar is the health left over the full health.
            mModel.heath = model.curHeath / model.heathBarSize;
            mModel.curHeath = model.curHeath;
            mModel.heathBarSize = model.heathBarSize;
        }
    }

    void Update()
    {
        Vector3 direction = mPath[nextPos] - transform.position;
        float step = mModel.speed * Time.deltaTime;
        if (direction.magnitude > step)
        {
            transform.position = transform.position + direction.normalized * step;
            return;
        }
        transform.position = mPath[nextPos];
        nextPos++;
        if (nextPos >= mPath.Count)
        {
            Global.sHeath -= 1;
            GameObject.Find("InitMap").GetComponent<InitCanvas>().updatePrice(2);
            leave();
        }
    }

    public void setAttack(TowerModel tower)
    {
        mModel.curHeath -= tower.damage;
        mModel.heathBarSize = mModel.curHeath / mModel.heath;
        // Ice slows to half speed; the last ice effect under the enemy restores it (EnemyEffect).
        if (tower.state == 9)
        {
            mModel.speed = speed / 2;
        }
        if (mModel.curHeath <= 0)
        {
            leave();
        }
    }

    public void resetSpeed()
    {
        mModel.speed = speed;
    }

    void leave()
    {
        transform.parent = mPool;
        gameObject.SetActive(false);
        if (Global.sIsLastEnemy && ValriroUtil.Listchild(GameObject.Find("Enemy")).Count == 0)
        {
            Global.sIsWin = true;
        }
    }
}
