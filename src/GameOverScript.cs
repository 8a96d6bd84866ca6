/*
 * Button handlers for an end-of-level panel. Each one resets timeScale to 1 first, because it
 * persists across LoadLevel, then reloads this scene or the menu.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	public void RestartClicked()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        Application.LoadLevel(Application.loadedLevel);
    }

    public void HomeClicked()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        Application.LoadLevel("MainMenu");
    }
}
