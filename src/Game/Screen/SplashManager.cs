/*
 * Caps the frame rate at 60, then loads the Home scene half a second after startup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Screen
{
    public class SplashManager : MonoBehaviour
    {

	    // Use this for initialization
	    void Start () {
		    Application.targetFrameRate = 60;
		    Invoke("loadStart",0.5f);
	    }

	    void loadStart()
	    {
		    SceneManager.LoadScene("Home");
	    }
	    
	    
    }
}
