/*
 * Controls one balloon. It moves while move is set, bouncing off the screen sides in shark mode,
 * and on Player contact it scores through GameManager.GM, pops and places a balloon spawner prefab
 * at an offset. In light mode a hit balloon stays alive as pushed until it meets a Spark, while
 * SparkDestroy contact removes it without scoring. A dead balloon counts down timeToDie and then
 * destroys itself.
 */
using UnityEngine;

public class GreenBalloonControl : MonoBehaviour
{
    public Sprite explosionSprite, regularSprite;
    SpriteRenderer sr;
    public bool dead, worthMore, sceneSelector;
    /// <summary>
    /// xPosToSpawnSpawner holds an x coordinate in normal and right modes but a y coordinate in
    /// shark mode.
    /// </summary>
    public float timeToDie, xPosToSpawnSpawner;
    public GameObject balloonSpawnerPrefab;
    public GameObject bloodSpurtParticles;

    public bool move;
    public Vector3 movement;

    public AudioClip balloonPop;

    public bool beingPushed;
    /// <summary>
    /// Set after the first Player hit in light mode, because that mode leaves the balloon alive.
    /// </summary>
    bool scored;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        // The spawner point is fixed once at start, 130.51 to 138.51 units left of the balloon, or
        // above it in shark mode; e.g. x 10 with offset 134 gives -124.
        if (!GameManager.GM.sharkAttackMode)
        {
            xPosToSpawnSpawner = transform.position.x - Random.Range(130.51f, 138.51f);
        }
        else
        {
            xPosToSpawnSpawner = transform.position.y + Random.Range(130.51f, 138.51f);
        }

        // In colossus mode death takes 5 seconds, with the explosion sprite shown for the last 2.
        if (GameManager.GM.colossusMode)
        {
            timeToDie = 5;
        }
    }

    void Update()
    {
        if (move)
        {
            transform.position += movement;

            if (GameManager.GM.sharkAttackMode)
            {
                // orthographicSize is half the view height and serves as the side limit here;
                // crossing it reverses x movement and toggles the sprite's flip.
                if (Mathf.Abs(transform.position.x) > Camera.main.orthographicSize)
                {
                    movement.x *= -1f;
                    if (!GetComponent<SpriteRenderer>().flipX)
                    {
                        GetComponent<SpriteRenderer>().flipX = true;
                    }
                    else
                    {
                        GetComponent<SpriteRenderer>().flipX = false;
                    }
                }
            }
        }

        if (dead)
        {
            if(GameManager.GM.colossusMode && timeToDie <= 2f)
            {
                sr.sprite = explosionSprite;
            }

            if (move)
            {
                // Movement stops once dead, so the popped balloon stays put while its timer runs.
                movement = Vector3.zero;
            }
            timeToDie -= Time.deltaTime;
            if (timeToDie <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // The dead check, and in light mode the scored one, keeps a second contact from scoring
        // the same balloon twice.
        if (!dead && !scored && col.gameObject.tag == "Player")
        {
            if (!sceneSelector)
            {



                // The normal pop applies only outside colossus and light modes: explosion sprite,
                // new spawner, a trippy camera effect when enabled, and a sound.
                if (!GameManager.GM.colossusMode && !GameManager.GM.balloonLightMode)
                {
                    sr.sprite = explosionSprite;
                    SpawnBalloonSpawner();

                    if (GameManager.GM.balloonTrippyMode)
                    {
                        Camera.main.GetComponent<TrippyCamControl>().ApplyRandomEffect();
                    }

                    if (GameManager.GM.sharkAttackMode)
                    {
                        // A random pitch from 0.5 to 1.5 varies each scream; if the source is
                        // already playing, a one-shot copy plays at the balloon instead.
                        GameManager.GM.wilhelmScream.pitch = Random.Range(0.5f, 1.5f);
                        if (!GameManager.GM.wilhelmScream.isPlaying)
                        {
                            GameManager.GM.wilhelmScream.Play();
                        }
                        else
                        {
                            AudioSource.PlayClipAtPoint(GameManager.GM.wilhelmScream.clip, transform.position);
                        }
                    }
                    else
                    {
                        AudioSource.PlayClipAtPoint(balloonPop, transform.position);
                    }
                }

                if (GameManager.GM.colossusMode)
                {
                    bloodSpurtParticles.SetActive(true);
                }

                // Red balloons score separately and don't add to the consecutive count.
                if (!worthMore)
                {
                    GameManager.GM.consecutiveBalloons++;
                    GameManager.GM.UpdateScore("balloon");
                }
                else
                {
                    GameManager.GM.UpdateScore("redballoon");
                }

                // Outside light mode the balloon stops animating and simulating, and its death
                // timer starts.
                if(!GameManager.GM.balloonLightMode)
                {
                    GetComponent<Animator>().enabled = false;
                    GetComponent<Rigidbody2D>().simulated = false;
                    dead = true;
                }
                else
                {
                    beingPushed = true;
                    scored = true;
                }
            }
            else
            {
                // Scene selector balloons only switch to the explosion sprite, without scoring or
                // dying.
                GetComponent<Animator>().enabled = false;
                sr.sprite = explosionSprite;
            }
        }

        // In light mode a balloon hit by another balloon also counts as pushed.
        if(GameManager.GM.balloonLightMode && col.gameObject.tag == "Balloon")
        {
            beingPushed = true;
        }

        if (GameManager.GM.balloonLightMode && col.gameObject.tag == "Spark")
        {
            // An unpushed balloon stops colliding with that spark for good; a pushed one flares
            // its light, leaves a spawner and dies after 1 second.
            if (!beingPushed)
            {
                Physics2D.IgnoreCollision(GetComponent<Collider2D>(), col.gameObject.GetComponent<Collider2D>());
            }
            else
            {
                timeToDie = 1f;
                GetComponentInChildren<Light>().GetComponent<LightFlareAndDie>().enabled = true;
                sr.sprite = explosionSprite;
                SpawnBalloonSpawner();
                GetComponent<Animator>().enabled = false;
                GetComponent<Rigidbody2D>().simulated = false;
                dead = true;
            }
        }

        if (col.gameObject.tag == "SparkDestroy")
        {
            // A spark reaching the balloon resets the consecutive count and replaces it without
            // scoring.
            GameManager.GM.consecutiveBalloons = 0;
            SpawnBalloonSpawner();
            Destroy(gameObject);
        } 
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        // In shark mode SparkDestroy is also reached through trigger contact.
        if (GameManager.GM.sharkAttackMode && col.tag == "SparkDestroy")
        {
            GameManager.GM.consecutiveBalloons = 0;
            SpawnBalloonSpawner();
            Destroy(gameObject);
        }
    }

    public void SpawnBalloonSpawner()
    {
        // Does nothing without a prefab. Right mode mirrors the offset across the balloon with 2*x
        // - xPosToSpawnSpawner; e.g. x 10 and stored -124 give 144, which is 134 units to the
        // right.
        if (balloonSpawnerPrefab != null)
        {
            if (!GameManager.GM.sharkAttackMode && !GameManager.GM.balloonRightMode)
            {
                Instantiate(balloonSpawnerPrefab, new Vector3(xPosToSpawnSpawner, transform.position.y, transform.position.z), Quaternion.identity);
            }
            else if (GameManager.GM.sharkAttackMode)
            {
                Instantiate(balloonSpawnerPrefab, new Vector3(transform.position.x, xPosToSpawnSpawner, transform.position.z), Quaternion.identity);
            }
            else if (GameManager.GM.balloonRightMode)
            {
                Instantiate(balloonSpawnerPrefab, new Vector3(2 * transform.position.x - xPosToSpawnSpawner, transform.position.y, transform.position.z), Quaternion.identity);
            }
        }
    }
}
