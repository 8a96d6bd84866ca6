using UnityEngine;

public class GenerateTrckScript : MonoBehaviour {

    public GameObject[] Tracks;

	// Use this for initialization
	void Start () {
        GenerateTrack();
	}

    void GenerateTrack()
    {
        GameObject track_1, track_2;
        // Tracks must hold at least two prefabs, or indexing throws.
        track_1 = Instantiate(Tracks[0], Tracks[0].transform.position, Quaternion.identity) as GameObject;
        track_2 = Instantiate(Tracks[1], Tracks[1].transform.position, Quaternion.identity) as GameObject;
        // Each copy follows the piece before it by the step from the first prefab to the second.
        Vector3 step = track_2.transform.position - track_1.transform.position;
        int num;
        for (num = 0; num <5; num++)
        {
            // Integer Random.Range excludes its upper bound, so rand is only 0 or 1.
            int rand = Random.Range(0, 2);
            Instantiate(Tracks[rand], track_2.transform.position + step * (num + 1), Quaternion.identity);
        }
    }

}
