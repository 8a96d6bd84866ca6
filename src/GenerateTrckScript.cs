using UnityEngine;

public class GenerateTrckScript : MonoBehaviour {

    public GameObject[] Tracks;

	// Use this for initialization
	void Start () {
        GenerateTracke();
	}

    void GenerateTracke()
    {
        GameObject track_1, track_2;
        // Tracks must hold at least two prefabs, or indexing throws.
        track_1 = Instantiate(Tracks[0], Tracks[0].transform.position, Quaternion.identity) as GameObject;
        track_2 = Instantiate(Tracks[1], Tracks[1].transform.position, Quaternion.identity) as GameObject;
        int num;
        for (num = 0; num <5; num++)
        {
            // Integer Random.Range excludes its upper bound, so rand is only 0 or 1.
            int rand = Random.Range(0, 2);
            GameObject temp = Instantiate(Tracks[rand], new Vector3(Tracks[rand].transform.position.x, Tracks[rand].transform.position.y, Tracks[rand].transform.position.z), Quaternion.identity) as GameObject;
        }
    }

}
