/// <summary>
/// Game-wide state shared by the level, camera and tower scripts, and the level tables.
/// </summary>
public class Global
{
    /// <summary>
    /// Prefix of the PlayerPrefs save key; the map number is appended, so map 3's save is under
    /// KEY_SAVE3.
    /// </summary>
    public const string KEY_SAVE = "KEY_SAVE";

    public static float rateScreen;
    /// <summary>
    /// The map number from 1 to 27, set by the host before the Game scene loads; it also completes
    /// the save key.
    /// </summary>
    public static int sMap;
    public static int sBonusDefault;
    /// <summary>
    /// Enemy.leave sets sIsWin only while this is true and no active enemy remains under the Enemy
    /// root, so clearing the field before this is set does not win.
    /// </summary>
    public static bool sIsLastEnemy;
    public static bool sIsWin;
    public static bool isPressed;
    /// <summary>
    /// Coins, shown by InitCanvas.updatePrice.
    /// </summary>
    public static int sPrice;
    /// <summary>
    /// Lives left; each enemy that walks past its last path point takes one.
    /// </summary>
    public static int sHeath;
    /// <summary>
    /// Zero-based wave index: updatePrice shows it plus one, capped at the wave count, so with 14
    /// waves index 4 shows 5/14 and index 14 shows 14/14. Like every static field here, it is not
    /// reset by loading a scene.
    /// </summary>
    public static int sCurWave;

    // One row a map: entry 0 is the map's starting coins, entry N the bonus paid at wave N (0 pays
    // sBonusDefault).
    public static int[][] sBonusPlus = new int[][]
    {
        new int[] { 250, 10, 15, 20, 0, 5, 10, 15, 0, 0, 5, 10, 0, 20, 0, 5, 0, 15, 20, 0 },
        new int[] { 250, 15, 20, 0, 0, 10, 15, 20, 0, 5, 10, 15, 0, 0, 5, 10, 0, 20, 0, 5 },
        new int[] { 250, 20, 0, 5, 0, 15, 20, 0, 0, 10, 15, 20, 0, 5, 10, 15, 0, 0, 5, 10 },
        new int[] { 300, 0, 5, 10, 0, 20, 0, 5, 0, 15, 20, 0, 0, 10, 15, 20, 0, 5, 10, 15 },
        new int[] { 300, 5, 10, 15, 0, 0, 5, 10, 0, 20, 0, 5, 0, 15, 20, 0, 0, 10, 15, 20 },
        new int[] { 300, 10, 15, 20, 0, 5, 10, 15, 0, 0, 5, 10, 0, 20, 0, 5, 0, 15, 20, 0 },
        new int[] { 350, 15, 20, 0, 0, 10, 15, 20, 0, 5, 10, 15, 0, 0, 5, 10, 0, 20, 0, 5 },
        new int[] { 350, 20, 0, 5, 0, 15, 20, 0, 0, 10, 15, 20, 0, 5, 10, 15, 0, 0, 5, 10 },
        new int[] { 350, 0, 5, 10, 0, 20, 0, 5, 0, 15, 20, 0, 0, 10, 15, 20, 0, 5, 10, 15 },
        new int[] { 400, 15, 20, 25, 0, 10, 15, 20, 0, 30, 10, 15, 0, 25, 30, 10, 0, 20, 25, 30 },
        new int[] { 400, 20, 25, 30, 0, 15, 20, 25, 0, 10, 15, 20, 0, 30, 10, 15, 0, 25, 30, 10 },
        new int[] { 400, 25, 30, 10, 0, 20, 25, 30, 0, 15, 20, 25, 0, 10, 15, 20, 0, 30, 10, 15 },
        new int[] { 450, 30, 10, 15, 0, 25, 30, 10, 0, 20, 25, 30, 0, 15, 20, 25, 0, 10, 15, 20 },
        new int[] { 450, 10, 15, 20, 0, 30, 10, 15, 0, 25, 30, 10, 0, 20, 25, 30, 0, 15, 20, 25 },
        new int[] { 450, 15, 20, 25, 0, 10, 15, 20, 0, 30, 10, 15, 0, 25, 30, 10, 0, 20, 25, 30 },
        new int[] { 500, 20, 25, 30, 0, 15, 20, 25, 0, 10, 15, 20, 0, 30, 10, 15, 0, 25, 30, 10 },
        new int[] { 500, 25, 30, 10, 0, 20, 25, 30, 0, 15, 20, 25, 0, 10, 15, 20, 0, 30, 10, 15 },
        new int[] { 500, 30, 10, 15, 0, 25, 30, 10, 0, 20, 25, 30, 0, 15, 20, 25, 0, 10, 15, 20 },
        new int[] { 550, 10, 15, 20, 0, 30, 10, 15, 0, 25, 30, 10, 0, 20, 25, 30, 0, 15, 20, 25 },
        new int[] { 550, 25, 30, 35, 0, 20, 25, 30, 0, 40, 20, 25, 0, 35, 40, 20, 0, 30, 35, 40 },
        new int[] { 550, 30, 35, 40, 0, 25, 30, 35, 0, 20, 25, 30, 0, 40, 20, 25, 0, 35, 40, 20 },
        new int[] { 600, 35, 40, 20, 0, 30, 35, 40, 0, 25, 30, 35, 0, 20, 25, 30, 0, 40, 20, 25 },
        new int[] { 600, 40, 20, 25, 0, 35, 40, 20, 0, 30, 35, 40, 0, 25, 30, 35, 0, 20, 25, 30 },
        new int[] { 600, 20, 25, 30, 0, 40, 20, 25, 0, 35, 40, 20, 0, 30, 35, 40, 0, 25, 30, 35 },
        new int[] { 650, 25, 30, 35, 0, 20, 25, 30, 0, 40, 20, 25, 0, 35, 40, 20, 0, 30, 35, 40 },
        new int[] { 650, 30, 35, 40, 0, 25, 30, 35, 0, 20, 25, 30, 0, 40, 20, 25, 0, 35, 40, 20 },
        new int[] { 650, 35, 40, 20, 0, 30, 35, 40, 0, 25, 30, 35, 0, 20, 25, 30, 0, 40, 20, 25 },
    };

    // One row a tower state (1 to 10): damage at levels 1 to 4.
    public static float[][] sTowerDamages = new float[][]
    {
        new float[] { 10f, 15f, 22f, 30f },
        new float[] { 8f, 12f, 16f, 20f },
        new float[] { 6f, 9f, 13f, 18f },
        new float[] { 40f, 60f, 85f, 115f },
        new float[] { 30f, 45f, 65f, 90f },
        new float[] { 5f, 8f, 11f, 15f },
        new float[] { 150f, 220f, 300f, 400f },
        new float[] { 4f, 6f, 9f, 12f },
        new float[] { 12f, 18f, 25f, 34f },
        new float[] { 20f, 30f, 42f, 56f },
    };
}
