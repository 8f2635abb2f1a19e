/*
 * Runs either the player's swimming fish or a non-player tracker, chosen by isPlayer. The tracker
 * follows the player's x and eases the object named Shark toward the player once the player has
 * stayed inside its trigger for attackTime. Otherwise it eases the shark toward the player's x at
 * the tracker's start height. The player role keeps its own velocity, adds gravity, bottom drag
 * and flap impulses each frame, and moves the body with MovePosition. Leaving maze or water zones
 * upward makes them spawn a successor and destroys them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FishControl : MonoBehaviour
{
        public GameObject playerToTrack;
        public GameObject sharkToAttack;
        public float attackTime;
        public float attackTimeOG;
        private SpriteRenderer sr;
        public bool attackDatAss;
        public bool isPlayer;
        public float speed;
        public Vector3 startPos;
        private Rigidbody2D rb;
        public Vector2 velocity;
        public float gravityDown;
        public float maxDownVel;
        public float jumpVel;
        public float camScrollSpeed;
        public float speedH;
        public float smoothVelDown;
        public float spriteFlipTimer;
        public float spriteFlipTimerOG;
        public bool holdingDirection;
        public bool onBottomOfScreen;
        public bool dead;
        public string xBoxX;
        public float flapCD;
        public float flapCDOG;
        // Start is called before the first frame update
        void Start()
        {
                if (!isPlayer)
                {
                        // The tracker finds its targets by the object names Player and Shark, and
                        // Update uses them without null checks.
                        playerToTrack = GameObject.Find("Player");
                        sharkToAttack = GameObject.Find("Shark");
                }
                sr = GetComponent<SpriteRenderer>();
                startPos = transform.position;
                rb = GetComponent<Rigidbody2D>();
                camScrollSpeed = Camera.main.GetComponent<CameraScript>().scrollSpeed;
        }

        // Update is called once per frame
        void Update()
        {
                if (!GameManager.GM.paused && !isPlayer)
                {
                        if (attackDatAss)
                        {
                                attackTime -= Time.deltaTime;
                                if (attackTime <= 0)
                                {
                                        // Lerp with speed * deltaTime closes that share of the
                                        // remaining gap each frame, so the shark slows as it nears
                                        // the player.
                                        sharkToAttack.transform.position = Vector3.Lerp(sharkToAttack.transform.position, playerToTrack.transform.position, speed * Time.deltaTime);
                                }
                        }
                        else
                        {
                                sharkToAttack.transform.position = Vector3.Lerp(sharkToAttack.transform.position, new Vector3(playerToTrack.transform.position.x, startPos.y, transform.position.z), speed * Time.deltaTime);
                        }

                        transform.position = new Vector3(playerToTrack.transform.position.x, transform.position.y, transform.position.z);
                }
                else if (isPlayer)
                {
                        // The zAxis flag works as a once-only guard, so the body is made kinematic
                        // and RotateMe switched on just on the first dead frame.
                        if (dead && !GetComponent<RotateMe>().zAxis)
                        {
                                GetComponent<Rigidbody2D>().isKinematic = true;
                                GetComponent<RotateMe>().zAxis = true;
                        }

                        // Pause reads the controller suffix from GameManager, while most movement
                        // inputs below use this object's own xBoxX.
                        if (Input.GetButtonDown("Pause" + GameManager.GM.xBoxX))
                        {
                                GameManager.GM.PauseGame();
                        }

                        //oscillate sprite
                        spriteFlipTimer -= Time.deltaTime;
                        if (spriteFlipTimer <= 0)
                        {
                                if (sr.flipX)
                                {
                                        sr.flipX = false;
                                }
                                else
                                {
                                        sr.flipX = true;
                                }
                                spriteFlipTimer = spriteFlipTimerOG;
                        }

                        // Gravity stops once downward speed passes maxDownVel, though the last
                        // step can overshoot by up to gravityDown * deltaTime; none is applied
                        // while resting on the bottom.
                        if (!onBottomOfScreen && velocity.y > -maxDownVel)
                        {
                                velocity.y -= gravityDown * Time.deltaTime;
                        }
                        // On the bottom these two steps drag x toward zero: at velocity.x 1 with
                        // smoothVelDown 2 and deltaTime 0.02 only the first applies, giving 0.96,
                        // while inside the band from -0.05 to 0.05 both apply and cancel.
                        if (onBottomOfScreen && velocity.x > -0.05)
                        {
                                velocity.x -= smoothVelDown * Time.deltaTime;
                        }

                        if (onBottomOfScreen && velocity.x < 0.05)
                        {
                                velocity.x += smoothVelDown * Time.deltaTime;
                        }

                        //holding cardinal dir
                        if (Mathf.Abs(Input.GetAxis("Horizontal" + xBoxX)) > 0)
                        {
                                holdingDirection = true;
                        }
                        else
                        {
                                holdingDirection = false;
                        }

                        if (Input.GetButtonDown("SingleFlap" + xBoxX))
                        {
                                // Resetting flapCD to 0 means that if MultiFlap is also held this
                                // frame, the check below flaps again at once.
                                StartFlap();
                                flapCD = 0f;
                        }
                        if (Input.GetButton("MultiFlap" + xBoxX))
                        {
                                flapCD -= Time.deltaTime;

                                // A held MultiFlap flaps every flapCDOG seconds, and because
                                // release resets flapCD to 0, a new hold flaps on its first frame;
                                // with flapCDOG 0.25 that is four flaps a second.
                                if (flapCD <= 0)
                                {
                                        StartFlap();
                                        flapCD = flapCDOG;
                                }
                        }

                        if (Input.GetButtonUp("MultiFlap" + xBoxX))
                        {
                                flapCD = 0f;
                        }
                        rb.MovePosition(rb.position + velocity * Time.deltaTime);
                }
        }//End Update

        public void StartFlap()
        {
                // Each flap adds jumpVel to the current vertical speed instead of replacing it, so
                // flapping while falling fast lifts less.
                velocity.y += jumpVel;
                if (holdingDirection)
                {
                        // The push scales with the axis value, read here with GameManager's
                        // suffix; a half tilt gives half of speedH.
                        velocity.x += Input.GetAxis("Horizontal" + GameManager.GM.xBoxX) * speedH;
                }
        }//EndStartFlap

        void OnCollisionEnter2D (Collision2D col)
        {
                if (isPlayer)
                {
                        if (col.gameObject.tag == "BottomOfScreen")
                        {
                                // Landing zeroes vertical speed and sets onBottomOfScreen, which
                                // halts gravity and turns on horizontal drag until the exit
                                // handler clears it.
                                onBottomOfScreen = true;

                                velocity.y = 0;
                        }
                        if (col.gameObject.tag == "TopOfScreen")
                        {
                                velocity.y = 0;
                        }

                        if (col.gameObject.tag == "SideOfScreen")
                        {
                                velocity.x = 0;
                        }
                        if (col.gameObject.tag == "Spark")
                        {
                                // Ignoring this pair's collision lets the player pass through the
                                // spark from then on; the Stay handler repeats it for contacts
                                // that persist.
                                Physics2D.IgnoreCollision(this.GetComponent<Collider2D>(), col.gameObject.GetComponent<Collider2D>(), true);
                        }

                        if (col.gameObject.tag == "CreditsMenu")
                        {
                                // Touching the credits menu object loads the scene at build index
                                // 0.
                                SceneManager.LoadScene(0);
                        }
                }

        }

        void OnCollisionStay2D (Collision2D col)
        {
                if (isPlayer)
                {
                        if (col.gameObject.tag == "Spark")
                        Physics2D.IgnoreCollision(this.GetComponent<Collider2D>(), col.gameObject.GetComponent<Collider2D>(), true);
                }
        }

        void OnCollisionExit2D (Collision2D col)
        {
                if (col.gameObject.tag == "BottomOfScreen")
                {
                        onBottomOfScreen = false;
                }
        }

        void OnTriggerEnter2D (Collider2D col)
        {
                if (col.tag == "Player")
                {
                        attackDatAss = true;
                }
        }

        void OnTriggerExit2D (Collider2D col)
        {
                if (col.tag == "Player")
                {
                        attackDatAss = false;
                        // Leaving rearms the full delay, so each new approach waits attackTimeOG
                        // again before the shark closes in.
                        attackTime = attackTimeOG;
                }

                if (isPlayer)
                {
                        if (!dead && col.tag == "MazeZone")
                        {
                                // A zone is retired only when the player leaves it upward, that is
                                // when the zone's origin lies below the player.
                                if (col.transform.position.y < transform.position.y)
                                {
                                        // Maze zones without SpawnSparks are destroyed with no
                                        // successor, while the water branch below calls
                                        // WaterSpawner unconditionally.
                                        if (col.GetComponent<SpawnSparks>() != null)
                                        {
                                                col.GetComponent<SpawnSparks>().SpawnNewSpawner();
                                        }
                                        Destroy(col.gameObject);
                                }
                        }
                        if (col.tag == "WaterZone")
                        {
                                if (col.transform.position.y < transform.position.y)
                                {
                                        col.GetComponent<WaterSpawner>().SpawnNewWater();
                                        Destroy(col.gameObject);
                                }
                        }
                }
        }
}
