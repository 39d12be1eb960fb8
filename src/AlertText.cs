/*
 * Once enabled, restarts the attached Animator's ZoomOut state from time zero every second,
 * looping indefinitely.
 */
using UnityEngine;
using System.Collections;
public class AlertText : MonoBehaviour {


    void OnEnable()
    {
        StartCoroutine(alert());
    }

    IEnumerator alert()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            GetComponent<Animator>().Play("ZoomOut", 0, 0);

        }
    }
}
