/*
 * Pauses play on start until OkClicked restores timeScale and hides this panel and the Misi
 * object.
 */
using UnityEngine;

public class CityLevelScript : MonoBehaviour {

    GameObject Misi;
	// Use this for initialization
	void Start () {
        Misi = GameObject.Find("Misi");
        Time.timeScale = 0;
	}
	
	public void OkClicked()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        Misi.SetActive(false);
    }
}
