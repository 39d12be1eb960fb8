using System;
public class TowerModel
{
    /// <summary>
    /// Fields start at zero until assigned; the shown code puts no range on level or state.
    /// </summary>
    public Int32 level;
    public Int32 state;
    public float speed;
    public float damage;
}
