using System.Collections.Generic;

public class GroupEnemiesModel
{
    /// <summary>
    /// Seconds the group waits before it starts; the level's very first group starts at once.
    /// </summary>
    public float time;
    public List<EnemiesModel> enemies;
}
