/*
 * Keeps up to maxStars sparks alive as children: Update spawns one per frame while
 * numOfStarsOnScreen is below maxStars, and the sparks lower that count as they leave. Sparks
 * appear at a random height on this spawner's x, along its y at a random x in sharkAttackMode, or
 * on the spawner itself with spawnOnMe. SpawnNewSpawner, called when the player leaves a MazeZone,
 * places the next spawner at the random offset Start picked.
 */
using UnityEngine;

public class SpawnSparks : MonoBehaviour {
    public int maxStars;
    public int numOfStarsOnScreen;
    public GameObject prefabToSpawn;
    public GameObject sparkSpawnerToSpawn;
    public float xPosToSpawnTheSpawner;
    public bool spawnOnMe;

	// Use this for initialization
	void Start () {
        if (!GameManager.GM.sharkAttackMode)
        {
            // Picked once: 160.51 to 165.51 to the left of the spawner, or in sharkAttackMode a y
            // coordinate that far above it.
            xPosToSpawnTheSpawner = transform.position.x - Random.Range(160.51f, 165.51f);
        }
        else
        {
            xPosToSpawnTheSpawner = transform.position.y + Random.Range(160.51f, 165.51f);
        }
	}
	
	// Update is called once per frame
	void Update () {
		if(numOfStarsOnScreen < maxStars)
        {
            SpawnSome();
        }
	}

    public void SpawnSome()
    {
        if (!spawnOnMe)
        {
            if (!GameManager.GM.sharkAttackMode)
            {
                // Keeps new sparks at least 1 unit inside the camera's half-height, measured from
                // y 0.
                float randomY = Random.Range(-Camera.main.orthographicSize + 1, Camera.main.orthographicSize - 1);
                Instantiate(prefabToSpawn, new Vector3(transform.position.x, randomY, transform.position.z), Quaternion.identity, gameObject.transform);
                numOfStarsOnScreen += 1;
            }
            else
            {
                float randomX = Random.Range(-Camera.main.orthographicSize, Camera.main.orthographicSize);
                Instantiate(prefabToSpawn, new Vector3(randomX, transform.position.y, transform.position.z), Quaternion.identity, gameObject.transform);
                numOfStarsOnScreen += 1;
            }
            
        }
        else
        {
            Instantiate(prefabToSpawn, transform.position, Quaternion.identity, gameObject.transform);
            numOfStarsOnScreen += 1;
        }
    }

    public void SpawnNewSpawner()
    {
        if (!GameManager.GM.sharkAttackMode && !GameManager.GM.balloonRightMode)
        {
            Instantiate(sparkSpawnerToSpawn, new Vector3(xPosToSpawnTheSpawner, transform.position.y, transform.position.z), Quaternion.identity);
        }
        else if (GameManager.GM.sharkAttackMode)
        {
            // Uses the y picked in Start less 60, so the new spawner lands 100.51 to 105.51 above
            // this one.
            Instantiate(sparkSpawnerToSpawn, new Vector3(transform.position.x, xPosToSpawnTheSpawner - 60, transform.position.z), Quaternion.identity);
        }
        else if (GameManager.GM.balloonRightMode)
        {
            // Mirrors the offset to the other side: at x 10 with a picked x of -152, the new
            // spawner goes to 20 + 152 = 172, which is 162 units to the right.
            Instantiate(sparkSpawnerToSpawn, new Vector3(2 * transform.position.x - xPosToSpawnTheSpawner, transform.position.y, transform.position.z), Quaternion.identity);
        }
    }
}
