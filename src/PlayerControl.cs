/*
 * Drives the balloon player by hand: Update reads input, builds its own velocity with gravity and
 * flap impulses, and moves the Rigidbody2D with MovePosition, while the collision and trigger
 * callbacks change that velocity and the dead, falling and onTopOfPlatform flags that Update reads
 * on the next frame. Switches on GameManager.GM pick the rules that apply. In colossusMode a grip
 * resource limits flaps, holding MultiFlap turns the balloons toward the nearest Balloon-tagged
 * object, and deaths end in ResetPositionEtc, which respawns the player and counts ghost balloons
 * toward game over. Start caches the components and the values that later resets restore.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour {
	private Rigidbody2D rb;
	/// <summary>
	/// Velocity in units per second, applied each frame at the end of Update through
	/// rb.MovePosition; the other methods steer the player by editing it.
	/// </summary>
	public Vector2 velocity;
	public float speedH;
	public float maxSpeedH;
	public float maxDownVel;
	public float gravityDown;
	public float jumpVel;
	/// <summary>
	/// Seconds left before a held MultiFlap flaps again; refilled from flapCDOG after each auto
	/// flap and set to 0 on release so the next press flaps on its first frame.
	/// </summary>
	public float flapCD;
	public float flapCDOG;
	/// <summary>
	/// Countdown while dead: at 0 or below the player switches from dead to falling, and in
	/// colossusMode reaching -25 respawns it through ResetPositionEtc.
	/// </summary>
	public float deathTime;
	/// <summary>
	/// Copy of gravityDown taken in Start, put back when the player leaves a Sun trigger.
	/// </summary>
	private float initialGravityDown;

	//bools!
	public bool flapping;
	public bool onTopOfPlatform;
	public float camScrollSpeed;
	public bool holdingDirection;
	public bool dead;
	public bool falling;
	public bool gameOver;
	private Animator anim;
	private SpriteRenderer sr;
	public Sprite inFlightSprite;
	public Vector3 startPos;

    public AudioSource electroSFX;
    public AudioSource platformLand;
    public AudioClip sizzleSFX;
    
    public Image gripMeter;
    /// <summary>
    /// Grip charges used in colossusMode: each flap spends one, one returns every gripRegenTimerOG
    /// seconds, a flap needs more than 0, and flapGripAmountOG is the cap.
    /// </summary>
    public float flapGripAmount;
    public float flapGripAmountOG;
    public float gripSpeed;
    public float gripRegenTimer;
    public float gripRegenTimerOG;
    public bool regenGrip;
    /// <summary>
    /// Target scale for gripMeter, one tenth of the grip on x and y, so 10 charges give a scale of
    /// 1.
    /// </summary>
    public Vector3 gripSize;
    public Transform closestColossus;
    public Transform balloons;
    public float rotationSpeed;
    /// <summary>
    /// Best distance found by FindClosestColossus; 9999 marks that no target has been found yet.
    /// </summary>
    public float closestDist;
    private Quaternion lookRotation;
    private Quaternion initialRotation;
    private Vector3 direction;
    public GameObject radarParticles;

    /// <summary>
    /// Indexed by ghostBalloonIndex, which runs from -1 (no ghost) up to 4, so five entries are
    /// needed.
    /// </summary>
    public GameObject[] ghostBalloons;
    public int ghostBalloonIndex;

    public GameObject fartSparkToInstantiate;
    public AudioSource fartSource;

    public float flapAnimTimer;
    public float flapAnimTimerOG;

    public Light pointLight;
    public GameObject drippingParticles;

    /// <summary>
    /// Suffix appended to every input axis and button name this script reads, choosing which set of
    /// inputs drives this player.
    /// </summary>
    public string xBoxX;

    // Use this for initialization
    void Start () {
		rb = GetComponent<Rigidbody2D> ();
		sr = GetComponent<SpriteRenderer> ();
		anim = GetComponent<Animator> ();

		// Read once here, so later changes to the camera's scrollSpeed are not seen by this
		// script.
		camScrollSpeed = Camera.main.GetComponent<CameraScript>().scrollSpeed;

        gripSize.x = flapGripAmount / 10.0f;
        gripSize.y = flapGripAmount / 10.0f;

        if (balloons != null)
        {
            initialRotation = balloons.transform.rotation;
        }

        startPos = transform.position;
        // -1 means no ghost balloon yet; ResetPositionEtc shows a ghost only from index 0 upward.
        ghostBalloonIndex = -1;

        if (GameManager.GM.balloonLightMode)
        {
            pointLight = GetComponentInChildren<Light>();
        }

        initialGravityDown = gravityDown;
        flapCD = 0;
    }
	
	// Update is called once per frame
	void Update () {
		// Live branch: reads input and applies gravity. A dead or falling player takes the else
		// branch, which ignores all input.
		if (!dead && !falling) {

            if (Input.GetButtonDown("Pause" + xBoxX))
            {
                GameManager.GM.PauseGame();
            }


            if (GameManager.GM.colossusMode)
            {
                if (Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity > 0)
                {
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity -= 0.2f * Time.deltaTime;
                }
            }
            

			if (Input.GetAxis ("Horizontal" + xBoxX) > 0) {
				sr.flipX = false;
			} else if (Input.GetAxis ("Horizontal" + xBoxX) < 0) {
				sr.flipX = true;
			}

			if (Mathf.Abs(Input.GetAxis ("Horizontal" + xBoxX)) > 0) {
				holdingDirection = true;
			} else {
				holdingDirection = false;
			}

			// Gravity is skipped while standing on a platform, except in balloonRightMode, and
			// stops adding once velocity.y reaches -maxDownVel.
			if (!onTopOfPlatform || GameManager.GM.balloonRightMode) {
				if (velocity.y > -maxDownVel) {
					velocity.y -= gravityDown * Time.deltaTime;
				}
			}

			if (Input.GetButtonDown ("SingleFlap" + xBoxX)) {
                if (GameManager.GM.colossusMode)
                {
                    // Without grip the press does nothing at all, not even the flap animation.
                    if (flapGripAmount > 0)
                    {
                        StartFlap();
                        flapAnimTimer = flapAnimTimerOG;
                    }
                }
                else
                {
                    StartFlap ();
                    flapAnimTimer = flapAnimTimerOG;
                }
            }

            // While SingleFlap is held the flap animation ends after flapAnimTimerOG seconds
            // instead of waiting for the release.
            if (Input.GetButton ("SingleFlap" + xBoxX)) {
                flapAnimTimer -= Time.deltaTime;
                if (flapAnimTimer <= 0)
                {
                    anim.SetBool("flapping", false);
                }
			}

			if (Input.GetButtonUp ("SingleFlap" + xBoxX) || Input.GetButtonUp("MultiFlap" + xBoxX)) {
				anim.SetBool ("flapping", false);

                if (GameManager.GM.colossusMode)
                {
                    // Clearing the target makes the next FindClosestColossus search start fresh
                    // instead of keeping the old record distance.
                    closestDist = 9999;
                    closestColossus = null;
                }
			}

			if (Input.GetButton ("MultiFlap" + xBoxX)) {
                if (GameManager.GM.colossusMode)
                {
                    FindClosestColossus();
                    LookTowardsColossus(closestColossus);
                    radarParticles.SetActive(true);
                }
                else
                {
                    // GetButton is also true on the press frame and release sets flapCD to 0, so
                    // the first held frame flaps at once, then once every flapCDOG seconds.
                    flapCD -= Time.deltaTime;
                    if (flapCD <= 0)
                    {
                        StartFlap();
                        flapCD = flapCDOG;
                    }
                }
			}
            else
            {
                if (GameManager.GM.colossusMode)
                {
                    // Without MultiFlap the balloons ease back to their starting rotation and the
                    // radar effect is hidden.
                    ResetBalloonRotation();
                    if (radarParticles.activeInHierarchy)
                    {
                        radarParticles.SetActive(false);
                    }
                }
            }

            

			if (Input.GetButtonUp ("MultiFlap" + xBoxX)) {
				flapCD = 0;
            }
		} else {
			// Dead or falling: velocity is cleared every frame, so the only motion left is the
			// single gravity step added further down.
			velocity.x = 0;
			velocity.y = 0;
			deathTime -= Time.deltaTime;
			// Ends the dead pause, after which the player falls with the flail animation.
			if (deathTime <= 0) {
                falling = true;
                dead = false;
			}

            // After game over the vignette deepens toward 0.99 at 0.06 per second, otherwise
            // toward 0.8 at 0.03 per second, reversing the fade applied while alive.
            if (GameManager.GM.gameOver && GameManager.GM.colossusMode)
            {
                if(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity < 0.99f)
                {
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity += 0.06f * Time.deltaTime;
                }
            }
            else if (GameManager.GM.colossusMode)
            {
                if (Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity < 0.8f)
                {
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity += 0.03f * Time.deltaTime;
                }
            }
            

            // Colossus deaths from sparks or lava set deathTime to -20, so the respawn comes 5
            // seconds later; starting from a deathTime of 0 it takes 25 seconds.
            if (GameManager.GM.colossusMode && deathTime <= -25f)
            {
                ResetPositionEtc();
            }
		}

		// velocity.y was set to 0 just above, so a falling player drops at exactly gravityDown
		// units per second, for example 20 for a gravityDown of 20, as long as maxDownVel is
		// positive.
		if (falling && velocity.y > -maxDownVel) {
			velocity.y -= gravityDown;
		}

        anim.SetBool("dead", dead);
        anim.SetBool("flailing", falling);

        if (GameManager.GM.colossusMode)
        {
            // The regen timer runs only while grip is below the cap, each expiry returns one
            // charge, and regenGrip stays true until the cap is reached; the meter eases toward
            // gripSize instead of jumping.
            gripSize.x = flapGripAmount / 10.0f;
            gripSize.y = flapGripAmount / 10.0f;

            if (flapGripAmount < flapGripAmountOG)
            {
                gripRegenTimer -= Time.deltaTime;
            }

            if (gripRegenTimer <= 0 && flapGripAmount < flapGripAmountOG)
            {
                flapGripAmount += 1;
                regenGrip = true;
                gripRegenTimer = gripRegenTimerOG;
            }
            if (flapGripAmount >= flapGripAmountOG)
            {
                regenGrip = false;
            }
            if (gripMeter.transform.localScale != gripSize)
            {
                gripMeter.transform.localScale = Vector3.Lerp(gripMeter.transform.localScale, gripSize, gripSpeed * Time.deltaTime);
            }
        }
        

		rb.MovePosition (rb.position + velocity * Time.deltaTime);
	}

	/// <summary>
	/// Applies one flap: adds jumpVel to the current vertical velocity rather than replacing it,
	/// gives a motionless player the camera drift, adds steering from the horizontal axis, and in
	/// colossusMode spends one grip charge.
	/// </summary>
	public void StartFlap()
	{
        if (anim.GetBool("flailing")){
            anim.SetBool("flailing", false);
        }
        anim.SetBool("flapping", true);
        sr.sprite = inFlightSprite;

        velocity.y += jumpVel;
		// Outside build index 0 a player with no horizontal speed starts drifting 0.25 below
		// camScrollSpeed, for example 1.75 for a scroll speed of 2.
		if (velocity.x == 0) {
            if (!GameManager.GM.colossusMode && !GameManager.GM.paused)
            {
                if (SceneManager.GetActiveScene().buildIndex != 0)
                {
                    velocity.x = camScrollSpeed - 0.25f;
                }
            }
            
		}
        
		if (holdingDirection) {
            // balloonRightMode reverses the steering, so pushing right lowers velocity.x.
            if (!GameManager.GM.balloonRightMode)
            {
                velocity.x += Input.GetAxis("Horizontal" + xBoxX) * speedH;
            }
            else
            {
                velocity.x -= Input.GetAxis("Horizontal" + xBoxX) * speedH;
            }
		}

        if (GameManager.GM.colossusMode)
        {
            flapGripAmount -= 1;
        }

        // Each flap in this mode plays the sound at a random pitch between 0.6 and 1.6 and spawns
        // the spark prefab 0.8 units below the player.
        if (GameManager.GM.shitFlightMode && !GameManager.GM.paused)
        {
            fartSource.pitch = Random.Range(0.6f, 1.6f);
            fartSource.Play();
            Instantiate(fartSparkToInstantiate, new Vector3(transform.position.x, transform.position.y - 0.8f, transform.position.z), Quaternion.identity);
        }
    }

    /// <summary>
    /// Seeds the search with the player's own transform and 9999 only when no target is held, then
    /// takes any Balloon-tagged object closer to balloons than the record. The record survives
    /// between frames while MultiFlap is held, so the target changes only when a balloon comes
    /// closer than the best distance since release; if none is within 9999 the target stays the
    /// player itself.
    /// </summary>
    public void FindClosestColossus()
    {
        if (closestColossus == null)
        {
            closestDist = 9999;
            closestColossus = transform;
        }
        foreach (GameObject colossus in GameObject.FindGameObjectsWithTag("Balloon"))
        {
            float dist = Vector3.Distance(balloons.transform.position, colossus.transform.position);
            if (dist < closestDist)
            {
                closestDist = dist;
                closestColossus = colossus.transform;
            }
        }
    }

    public void LookTowardsColossus(Transform closestCol)
    {
        direction = (closestCol.position - balloons.transform.position).normalized;
        // Atan2 gives the angle from the x axis, and subtracting 90 degrees points the local up
        // axis at the target: a target straight to the right gives 0 - 90 = -90.
        float zAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
        Quaternion targetRotation = Quaternion.AngleAxis(zAngle, Vector3.forward);
        // Slerp by deltaTime times rotationSpeed covers a fraction of the remaining turn each
        // frame instead of snapping.
        balloons.transform.rotation = Quaternion.Slerp(balloons.transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
    }

    public void ResetBalloonRotation()
    {
        if(balloons.transform.rotation != initialRotation)
        {
            balloons.transform.rotation = Quaternion.Slerp(balloons.transform.rotation, initialRotation, Time.deltaTime * rotationSpeed);
        }        
    }

    /// <summary>
    /// Respawns at startPos with zero velocity, layer 0 and cleared flags, restarts the ambient
    /// wind, shows the ghost for the current index and sets the rank. Index 4 ends the game with
    /// rank 0 and leaves the player dead; otherwise rank is the count of Balloon-tagged objects
    /// plus one, so three balloons give rank 4, shown as 04.
    /// </summary>
    public void ResetPositionEtc()
    {
        transform.position = startPos;
        closestDist = 9999;
        velocity.x = 0;
        velocity.y = 0;
        deathTime = 0;
        gameObject.layer = 0;
        anim.SetBool("flapping", false);
        if (dead || falling)
        {
            dead = false;
            falling = false;
        }
        if (!GameManager.GM.ambientWind.isPlaying)
        {
            GameManager.GM.ambientWind.Play();
        }

        if (ghostBalloonIndex >= 0)
        {
            ghostBalloons[ghostBalloonIndex].SetActive(true);
            
        }
        if (ghostBalloonIndex == 4)
        {
            GameManager.GM.gameOver = true;
            GameManager.GM.rank = 0;
            dead = true;
        }
        else
        {
            GameManager.GM.rank = GameObject.FindGameObjectsWithTag("Balloon").Length + 1;
        }
        
        GameManager.GM.rankText.text = GameManager.GM.rank.ToString("00");
    }

	void OnCollisionEnter2D (Collision2D col){
		// Every platform hit stops horizontal motion first; the contact normals then decide the
		// rest.
		if (col.gameObject.tag == "Platform") {
			velocity.x = 0;
            if (platformLand != null)
            {
                platformLand.Play();
            }
			foreach (ContactPoint2D contact in col.contacts) {
				// Only contacts whose normal is more vertical than horizontal count: a normal with
				// y of 0 or more means landing on top, a downward one means bumping the underside,
				// which only stops vertical motion.
				if (Mathf.Abs(contact.normal.y) > Mathf.Abs(contact.normal.x)) {
					if (contact.normal.y >= 0) {
						onTopOfPlatform = true;
						velocity.y = 0;
						velocity.x = 0;
						anim.SetBool ("standing", true);
					} else {
						velocity.y = 0;
					}
				}
			}
            // On the select screen the platform named RedPlatform clears the score and rank labels
            // and resets every balloon through GameSelectManager.
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                if (col.gameObject.name == "RedPlatform")
                {
                    GameObject.Find("TopScoreText").GetComponent<Text>().text = "Locked...";
                    GameObject.Find("RankText").GetComponent<Text>().text = "??";
                    GameObject.Find("GameSelectScreenManager").GetComponent<GameSelectManager>().ResetAllBalloons();
                }
            }
        }

		if (col.gameObject.tag == "TopOfScreen") {
			// A dead or falling player comes to rest against the top edge, the edge's shared
			// physics material is cleared and the game ends; a live player is pushed back down at
			// 2 units per second.
			if (dead || falling) {
				velocity.y = 0;
				onTopOfPlatform = true;
				col.collider.sharedMaterial = null;
				GameManager.GM.gameOver = true;
			} else {
				velocity.y = -2f;
			}
		}

		if (col.gameObject.tag == "BottomOfScreen") {
            // On the select screen the player is also put back at startPos; in every scene this
            // hit ends the game.
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                transform.position = startPos;
            }
            velocity.y = 0f;
            GameManager.GM.gameOver = true;
            dead = true;
		}

		if (col.gameObject.tag == "SideOfScreen") {
            // Outside scene 0 and while not paused, touching the side sets the drift: 0.25 below
            // the scroll speed normally, 0.55 above it in balloonRightMode.
            if (SceneManager.GetActiveScene().buildIndex != 0 && !GameManager.GM.paused)
            {
                if (!GameManager.GM.balloonRightMode)
                {
                    velocity.x = camScrollSpeed - 0.25f;
                }
                else
                {
                    velocity.x = camScrollSpeed + 0.55f;
                }

            }
            else
            {
                velocity.x = 0;
            }
			
		}

		if (col.gameObject.tag == "Spark" || col.gameObject.tag == "Sun") {
			// In electricAveMode sparks and suns are collected instead of harmful: the object
			// spawns its energy pickup and is destroyed, which needs a SparkBehavior on it, Sun
			// included.
			if (GameManager.GM.electricAveMode)
			{
                col.gameObject.GetComponent<SparkBehavior>().SpawnEnergy ();
                Destroy(col.gameObject);				
			} 
			else if (!dead && !falling)
			{
                // Index 3 becomes 4 here, so the next ResetPositionEtc shows the last ghost and
                // ends the game.
                if (ghostBalloonIndex == 3)
                {
                    ghostBalloonIndex += 1;
                }
                
				dead = true;
                electroSFX.Play();
                // colossusMode skips the dead pause: falling starts at once with deathTime at -20,
                // five seconds before the respawn.
                if (GameManager.GM.colossusMode)
                {
                    deathTime = -20;
                    falling = true;
                    dead = false;
                }
                gameObject.layer = 5;                
            }
		}

        if (col.gameObject.tag == "Balloon")
        {
            // Hitting another balloon in colossusMode kills the player, hides the radar and adds
            // one ghost, capped at 4.
            if (GameManager.GM.colossusMode)
            {
                dead = true;
                if (radarParticles.activeInHierarchy)
                {
                    radarParticles.SetActive(false);
                }
                if (ghostBalloonIndex < 4)
                {
                    ghostBalloonIndex += 1;
                }
            }
        }

		if (col.gameObject.tag == "Shark") {
            // On the select screen the shark loads build index 9; elsewhere it ends the game and
            // stops simulating the shark's Rigidbody2D.
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                SceneManager.LoadScene(9);
            }
            else
            {
                velocity.y = 0;
                dead = true;
                GameManager.GM.gameOver = true;
                col.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            }			
		}
	}

	void OnCollisionStay2D (Collision2D col)
	{
		// While pressed against the side the drift is set again each physics step, and a flap
		// pressed during contact adds twice the usual steering.
		if (col.gameObject.tag == "SideOfScreen") {

            if (SceneManager.GetActiveScene().buildIndex != 0 && !GameManager.GM.paused)
            {
                if (!GameManager.GM.balloonRightMode)
                {
                    // While GameManager.GM.freeze is set the current horizontal speed is left as
                    // it is.
                    if (!GameManager.GM.freeze)
                    {
                        velocity.x = camScrollSpeed - 0.55f;
                    }

                    if (Input.GetButtonDown("SingleFlap" + xBoxX) || Input.GetButtonDown("MultiFlap" + xBoxX))
                    {
                        velocity.x += Input.GetAxis("Horizontal" + xBoxX) * speedH * 2;
                    }
                }
                else
                {
                    velocity.x = camScrollSpeed + 0.55f;

                    if (Input.GetButtonDown("SingleFlap" + xBoxX) || Input.GetButtonDown("MultiFlap" + xBoxX))
                    {
                        velocity.x += Input.GetAxis("Horizontal" + xBoxX) * speedH * 2;
                    }
                }

            }
            else
            {
                velocity.x = 0;
            }
			
		}

        // In colossusMode or while paused, sliding along a platform faster than 1 unit per second
        // is stopped.
        if (GameManager.GM.colossusMode || GameManager.GM.paused)
        {
            if (col.gameObject.tag == "Platform")
            {
                if (Mathf.Abs(velocity.x) > 1)
                {
                    velocity.x = 0;
                }
            }
        }
	}

	void OnCollisionExit2D (Collision2D col){
		if (col.gameObject.tag == "Platform") {
			// Leaving a platform lets Update apply gravity again and ends the standing animation.
			onTopOfPlatform = false;
			anim.SetBool ("standing", false);
		}
	}

	void OnTriggerEnter2D (Collider2D col){
		if (col.tag == "Lava") {
			dead = true;
            // PlayClipAtPoint creates a temporary object named One shot audio; setting its
            // spatialBlend to 0 makes the sizzle play without 3D falloff.
            AudioSource.PlayClipAtPoint(sizzleSFX, transform.position, 0.7f);
            GameObject.Find("One shot audio").GetComponent<AudioSource>().spatialBlend = 0;
            if (GameManager.GM.colossusMode)
            {
                // As with sparks, index 3 is raised to 4 so the next respawn ends the game, and
                // falling starts at once with deathTime at -20.
                if (ghostBalloonIndex == 3)
                {
                    ghostBalloonIndex += 1;
                }

                deathTime = -20;
                falling = true;
                dead = false;
            }            
		}
        if (col.tag == "Sun")
        {
            drippingParticles.SetActive(true);
            // Each Sun entry adds 5 to gravity; leaving restores the value saved in Start outright
            // rather than subtracting 5.
            gravityDown += 5;
        }
	}

    void OnTriggerExit2D (Collider2D col)
    {
        if(col.tag == "Sun" && drippingParticles.activeSelf)
        {
            drippingParticles.SetActive(false);
            gravityDown = initialGravityDown;
        }
        // Only a player that is not dead recycles zones: on leaving a MazeZone or WaterZone whose
        // centre lies to its right (to its left in balloonRightMode), the zone spawns its
        // successor and destroys itself. WaterZone needs a WaterSpawner; for MazeZone the
        // SpawnSparks is optional.
        if (!dead)
        {
            if (!GameManager.GM.balloonRightMode)
            {
                if (col.tag == "MazeZone")
                {
                    if (col.transform.position.x > transform.position.x)
                    {
                        if (col.GetComponent<SpawnSparks>() != null)
                        {
                            col.GetComponent<SpawnSparks>().SpawnNewSpawner();
                        }                        
                        Destroy(col.gameObject);

                    }
                }

                if (col.tag == "WaterZone")
                {
                    if (col.transform.position.x > transform.position.x)
                    {
                        col.GetComponent<WaterSpawner>().SpawnNewWater();
                        Destroy(col.gameObject);

                    }
                }
            }
            else
            {
                if (col.tag == "MazeZone")
                {
                    if (col.transform.position.x < transform.position.x)
                    {
                        if (col.GetComponent<SpawnSparks>() != null)
                        {
                            col.GetComponent<SpawnSparks>().SpawnNewSpawner();
                        }
                        Destroy(col.gameObject);

                    }
                }

                if (col.tag == "WaterZone")
                {
                    if (col.transform.position.x < transform.position.x)
                    {
                        col.GetComponent<WaterSpawner>().SpawnNewWater();
                        Destroy(col.gameObject);

                    }
                }
            }
        }        
    }
}
