/*
 * Spawns a bubble as its own child when the player enters the trigger; numOfBubs is only raised,
 * so the trigger spawns only while it is below 1.
 */
using UnityEngine;

public class SpawnBubble : MonoBehaviour {
    public GameObject prefabToSpawn;
    public int numOfBubs;

	// Use this for initialization
	void Start () {
		
	}

    public void SpawnZeeBubble()
    {
        Instantiate(prefabToSpawn, transform.position, Quaternion.identity, gameObject.transform);
        numOfBubs += 1;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" && numOfBubs < 1)
        {
            SpawnZeeBubble();
        }
    }
}
