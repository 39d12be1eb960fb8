using System;
public class TowerModel
{
    /// <summary>
    /// Fields start at zero until assigned; nothing here puts a range on level or state.
    /// </summary>
    public Int32 level;
    public Int32 state;
    public float speed;
    public float damage;
}
