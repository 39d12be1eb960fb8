using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's paths, read by InitMap from the map's Line, Line2 and Line3 markers in child order.
/// </summary>
public class Map
{
    public static List<Vector3> mLinePoses;
    public static List<Vector3> mLinePoses2;
    public static List<Vector3> mLinePoses3;
}
