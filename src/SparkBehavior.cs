/*
 * Moves a hazard spark by hand each frame from vertSpeed and horSpeed, which Start randomises, and
 * bounces or removes it at screen edges and tagged colliders. A SpawnSparks parent counts live
 * sparks, so a spark removed at the top or bottom, or a cloud spark hitting SparkDestroy, lowers
 * that count and lets the spawner replace it. The type flags choose the randomisation and bounces,
 * and sharkAttackMode swaps vertical edge handling for horizontal bouncing.
 */
using UnityEngine;

public class SparkBehavior : MonoBehaviour {
    public float vertSpeed;
    public float horSpeed;
    public int positive;
    public bool cloudSpark;
    public bool stationarySpark;
    public bool riverSpark;
    public bool poopSpark;
    public GameObject sparkEnergyPrefab;

    // Use this for initialization
    void Start () {
        if (!stationarySpark)
        {
            // Random.Range with ints excludes the maximum, so positive is 0 or 1 and about half
            // the sparks reverse direction.
            positive = Random.Range(0, 2);
            if (positive == 1)
            {
                vertSpeed *= -1;
                if (cloudSpark || riverSpark)
                {
                    horSpeed *= -1;
                }
            }
            
            float randomness = Random.Range(-0.2f, 0.2f);
            if (!riverSpark && !GameManager.GM.sharkAttackMode)
            {
                vertSpeed += randomness;
            }
            
            // The jitter reaches horSpeed only if it is still positive after the flip; cloud and
            // river sparks then multiply it by a whole number from 1 to 9.
            if (horSpeed > 0)
            {
                horSpeed += randomness;
                if (cloudSpark || riverSpark)
                {
                    horSpeed *= Random.Range(1, 10);
                }
            }
        }

        if (poopSpark)
        {
            // Integer range again: poop sparks move down at 5 or 4 units per second.
            vertSpeed = Random.Range(-5, -3);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (!GameManager.GM.freeze)
        {
            transform.position = new Vector3(transform.position.x + horSpeed * Time.deltaTime,
            transform.position.y + vertSpeed * Time.deltaTime, transform.position.z);
        }
        if (!GameManager.GM.sharkAttackMode)
        {
            if (GetComponentInParent<SpawnSparks>() != null && !cloudSpark)
            {
                // Non-cloud spawned sparks more than 2 units past the camera's half-height,
                // measured from y 0, are uncounted and removed.
                if (transform.position.y > Camera.main.orthographicSize + 2
                    || transform.position.y < -Camera.main.orthographicSize - 2)
                {
                    GetComponentInParent<SpawnSparks>().numOfStarsOnScreen -= 1;
                    Destroy(gameObject);
                }
            }
        }
        else
        {
            if (GetComponentInParent<SpawnSparks>() != null && !cloudSpark)
            {
                // In sharkAttackMode the same bound, applied to x, turns the spark around instead
                // of removing it.
                if (transform.position.x > Camera.main.orthographicSize + 2
                    || transform.position.x < -Camera.main.orthographicSize - 2)
                {
                    horSpeed *= -1;
                }
            }
        }        
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!GameManager.GM.sharkAttackMode)
        {
            if (col.gameObject.tag == "BottomOfScreen" || col.gameObject.tag == "TopOfScreen")
            {
                vertSpeed *= -1;
            }
        }        

        if (col.gameObject.tag == "SideOfScreen" || col.gameObject.tag == "Spark")
        {
            // Later contacts with that wall or spark are ignored, so sparks pass through each
            // other and through the sides.
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), col.gameObject.GetComponent<Collider2D>(), true);
        }

        if (col.gameObject.tag == "SparkDestroy")
        {
            if (cloudSpark)
            {
                // Cloud sparks are uncounted here because the off-screen check in Update skips
                // them; this needs a SpawnSparks parent.
                GetComponentInParent<SpawnSparks>().numOfStarsOnScreen -= 1;
            }
            
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (riverSpark)
        {
            if (col.tag == "RiverPong")
            {
                horSpeed *= -1;
            }
        }        
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (cloudSpark)
        {
            if (col.tag == "Clouds")
            {
                vertSpeed *= -1;
            }
        }        
    }

    /// <summary>
    /// Called when the player collects the spark in electricAveMode; the caller then destroys the
    /// spark.
    /// </summary>
    public void SpawnEnergy()
    {
        Instantiate(sparkEnergyPrefab, transform.position, Quaternion.identity);
    }
}
