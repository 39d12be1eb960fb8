/*
 * Plain data holder pairing a count and two time values with one EnemyModel.
 */
using System;
public class EnemiesModel
{
    public Int32 size;
    public float timeEnemies;
    public float timeEnemy;
    public EnemyModel enemy;
    
}
