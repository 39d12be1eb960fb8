using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's screen beside InitMap: coin, health, wave and alert labels, and building towers in
/// their slots.
/// </summary>
public class InitCanvas : MonoBehaviour
{
    public Text mTextPrice;
    public Text mTextHeath;
    public Text mTextWave;
    public Text mTextAlert;

    /// <summary>
    /// Builds the tower of this state in the slot, as its first child, at the given level. InitMap
    /// passes isLoad true when it rebuilds a saved tower.
    /// </summary>
    public void initTower(bool isLoad, GameObject slot, int state, int level)
    {
        GameObject tower = Instantiate(Resources.Load("Tower/Tower" + state, typeof(GameObject)), slot.transform.position, Quaternion.identity) as GameObject;
        tower.transform.parent = slot.transform;
        // Set before the range's Start, which builds its model from this level.
        tower.transform.GetChild(1).GetComponent<TowerRange>().level = level;
    }

    /// <summary>
    /// Shows the coins, health and wave; type tells which changed (1 all, 2 health, 3 coins).
    /// </summary>
    public void updatePrice(int type)
    {
        int waveSize = GetComponent<InitMap>().mWaveSize;
        mTextPrice.text = Global.sPrice.ToString();
        mTextHeath.text = Global.sHeath.ToString();
        mTextWave.text = Math.Min(Global.sCurWave + 1, waveSize) + "/" + waveSize;
    }

    public void updateAlert(string alert)
    {
        mTextAlert.text = alert;
        mTextAlert.gameObject.SetActive(true);
        CancelInvoke();
        Invoke("hideAlert", 3f);
    }

    void hideAlert()
    {
        mTextAlert.gameObject.SetActive(false);
    }
}
