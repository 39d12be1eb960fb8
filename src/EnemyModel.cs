using System;

public class EnemyModel
{
    public EnemyModel()
    {
    }
    public Int32 level { get; set; }
    public float speed { get; set; }
    public float heath { get; set; }
    public float curHeath { get; set; }
    public Int32 line { get; set; }
    public float heathBarSize { get; set; }
    public float posX { get; set; }
    public float posZ { get; set; }
    /// <summary>
    /// Plain properties: nothing here keeps curHeath within heath or sets a starting
    /// value.
    /// </summary>
    public Int32 nextPos { get; set; }
}
