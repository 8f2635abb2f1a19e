/*
 * Runs one scene's game state: score, rank, high score, frozen enemies, pause, game over with
 * restart, and which input device is in use. Start finds the player (a PlayerControl, or a
 * FishControl in shark attack mode) and the UI texts by object name, loads the scene's saved high
 * score and runs the first device check. Update then advances the score timer, energy meter,
 * instructions, freeze countdown and periodic device check each frame. Other scripts reach it
 * through the static GM and call UpdateScore, Freeze and PauseGame. The device check writes an
 * input-name suffix, xBoxX, to this object and to the player so that names such as "Pause"+xBoxX
 * select the matching input.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Rises by 10 on each score tick and by fixed bonuses from the string overload of UpdateScore;
	/// it is shown zero-padded to six digits.
	/// </summary>
	public int score; //what is the score?
	/// <summary>
	/// Starts at 50 (5 in colossus mode) and drops by one in RankCheck each time a threshold is
	/// passed, never below 1.
	/// </summary>
	public int rank; //what is the rank?
	/// <summary>
	/// Multiplier for the next rank threshold of 300 * rankIndex; starting at 1 the first drop
	/// needs a score above 300, the next above 600.
	/// </summary>
	public int rankIndex; //what is the rank index?

	//high scores
	public int highScore; //what is the high score?

	/// <summary>
	/// When this is exactly 20 and no freeze is running, Update starts a 1.5 second freeze,
	/// recolours every "Balloon" object and resets it to 0.
	/// </summary>
	public int consecutiveBalloons;

	public float scoreTimer; //how long between score updates?
	/// <summary>
	/// Value scoreTimer is reset to after each score tick.
	/// </summary>
	public float scoreTimerOG;

	public float freezeTime; //how long are enemies frozen?
	/// <summary>
	/// Length freezeTime is restored to when a freeze ends or the game unpauses; Freeze(float) can
	/// set a different length for one freeze.
	/// </summary>
	public float freezeTimeOG;

	//UI stuff
	public Text scoreText; //where is the score text?
	public Text topScoreText; //where is the high score text?
	public Text rankText; //where is the rank text?
	public Text gameOverText; //where is the game over text?
	/// <summary>
	/// Found only in colossus mode; Update shows this text for the first half of
	/// instructionsTimerOG and instructionsText2 for the second half.
	/// </summary>
	public Text instructionsText1;
	public Text instructionsText2;
	public Text gameOverRestartText;
	public PlayerControl player; // the player

	/// <summary>
	/// Assigned only in shark attack mode; player is used in every other mode.
	/// </summary>
	private FishControl fishPlayer;

	public bool gameOver; //is the game over?
	/// <summary>
	/// When set, Start overwrites the saved high score with 25000 before reading it back.
	/// </summary>
	public bool clearPP; //is high score cleared?
	public bool freeze; //enemies frozen?
	public bool paused; //is the game paused?

	public Color specialRedBalloonColor; //color of the consecutive red balloon

	//Audio
	public AudioSource ambientWind;
	public AudioSource deathTune;
	public AudioSource wilhelmScream;
	public AudioSource controllerNotificationSource;

	//misc
	public float instructionsTimer;
	public float instructionsTimerOG;

	/// <summary>
	/// Counts down only while MultiFlap is held during the first instructions text; at zero it
	/// skips to the second text.
	/// </summary>
	public float instructionsSkipTimer;

	//game modes
	public bool sharkAttackMode;
	public bool balloonRightMode;
	public bool balloonTrippyMode;
	public bool colossusMode;
	public bool electricAveMode;
	public bool shitFlightMode;
	public bool wordOfBalloonsMode;
	public bool balloonLightMode;

	//pause game things
	public Vector3 playerPosWhenPausing;
	/// <summary>
	/// Where the player is parked while paused, read from the "PauseSpawnPoint" object.
	/// </summary>
	public Vector3 pausePosition;
	public Vector3 cameraPosWhenPausing;

	/// <summary>
	/// Assigned in Awake, so other scripts can use it in their own Start.
	/// </summary>
	public static GameManager GM; //game manager

	//electric ave game mode
	public float energyTimer;
	public float energyTimerOG;
	public Slider energyMeter;

	//controller check
	public bool playstationController;
	public bool xboxController;
	public bool keyboard;

	/// <summary>
	/// Lowercased joystick names from the last device check, resized to the current joystick count;
	/// it must be non-null because Array.Clear throws on a null array.
	/// </summary>
	public string[] currentControllers;

	/// <summary>
	/// Input-name suffix: "X" for an Xbox pad, empty for PlayStation or keyboard; each change is
	/// copied to the player.
	/// </summary>
	public string xBoxX;

	/// <summary>
	/// Device codes: 0 keyboard, 1 Xbox, 2 PlayStation; comparing the old and new code decides
	/// whether a notification is shown.
	/// </summary>
	private int theControllerWas;
	private int theControllerIs;

	/// <summary>
	/// Seconds without any flap input before the device is checked again.
	/// </summary>
	public float controllerCheckTimer = 2f;
	public float controllerCheckTimerOG = 2f;

    /// <summary>
    /// Keeps the first check, made from Start, from showing a notification.
    /// </summary>
    private bool firstControllerCheck = true;

	void Awake () {
		//gameManager singleton
		GM = this;
	}

	// Use this for initialization
	void Start () {

		//get the player
		if(!sharkAttackMode)
			player = GameObject.Find ("Player").GetComponent<PlayerControl> ();
		else
			fishPlayer = GameObject.Find ("Player").GetComponent<FishControl> ();

		//get the UI objects
		scoreText = GameObject.Find ("ScoreText").GetComponent<Text>();
		topScoreText = GameObject.Find ("TopScoreText").GetComponent<Text>();
		rankText = GameObject.Find ("RankText").GetComponent<Text> ();

		gameOverText = GameObject.Find ("GameOverText").GetComponent<Text> ();

		gameOverRestartText = GameObject.Find ("GameOverRestart").GetComponent<Text> ();

		//get the game object
		pausePosition = GameObject.Find ("PauseSpawnPoint").transform.position;

		//score, rank, rank index
		rank = 50;
		rankIndex = 1;

		//consecutive balloons
		consecutiveBalloons = 0;

		//intructions timer
		instructionsTimer = instructionsTimerOG;

		//clear high score
		if (clearPP) {
			// The key is "HighScore" plus the scene build index, so each scene keeps its own high
			// score.
			PlayerPrefs.SetInt("HighScore"+SceneManager.GetActiveScene().buildIndex, 25000);
		}

		//get high score
		highScore = PlayerPrefs.GetInt ("HighScore"+SceneManager.GetActiveScene().buildIndex, 25000);
		// A stored value below the floor, such as 12000, is raised to 25000 and shown as "025000".
		if (highScore < 25000) {
			highScore = 25000;
		}
		topScoreText.text = highScore.ToString ("000000");

		if (colossusMode) {
			rank = 5;
			// The "00" format shows rank 5 as "05".
			rankText.text = rank.ToString ("00");
		}

		//energy meter game over mode setup
		if (electricAveMode) {
			//energy timer
			energyTimer = energyTimerOG;

			//energy meter;
			energyMeter = GameObject.Find ("EnergyMeter").GetComponent<Slider> ();
		}

		// Must run after the player is found, because it writes xBoxX to the player, and before
		// the instruction texts below, which depend on the detected device.
		ControllerCheck ();

		if (colossusMode) {
			instructionsText1 = GameObject.Find ("InstructionsText1").GetComponent<Text> ();
			instructionsText2 = GameObject.Find ("InstructionsText2").GetComponent<Text> ();
			// If none of the three device flags is set, the texts keep whatever the scene gave
			// them.
			if (xboxController) {
				instructionsText1.text = "RAISE THY BALLOONS BY THE LIGHT\nTO FIND THEM\n\nPress / Hold 'B'";
				instructionsText2.text = "There, thou shalt find the\ncolossi thou art to defeat\n\nPress 'A' to flap\nhold 'Left' or 'Right' to move\nwhile flapping";
			} else if (playstationController) {
				instructionsText1.text = "RAISE THY BALLOONS BY THE LIGHT\nTO FIND THEM\n\nPress / Hold 'O'";
				instructionsText2.text = "There, thou shalt find the\ncolossi thou art to defeat\n\nPress 'X' to flap\nhold 'Left' or 'Right' to move\nwhile flapping";
			} else if (keyboard) {
				instructionsText1.text = "RAISE THY BALLOONS BY THE LIGHT\nTO FIND THEM\n\nPress / Hold 'K'";
				instructionsText2.text = "There, thou shalt find the\ncolossi thou art to defeat\n\nPress 'J' to flap\nhold 'A' or 'D' to move\nwhile flapping";
			}
		}
        // Both timers are forced to 2 seconds whatever the inspector held.
        controllerCheckTimer = 2f;
        controllerCheckTimerOG = 2f;
    }
	
	// Update is called once per frame
	void Update () {

		// Pressing SingleFlap or holding MultiFlap restarts the wait, so the device is rechecked
		// only after 2 seconds with no flap input.
		if (!Input.GetButtonDown ("SingleFlap"+xBoxX)
		   && !Input.GetButton ("MultiFlap"+xBoxX)
		   ) {
            controllerCheckTimer -= Time.deltaTime;
            if (controllerCheckTimer <= 0f) {
                ControllerCheck ();
                controllerCheckTimer = controllerCheckTimerOG;
            }
		} else {
			controllerCheckTimer = controllerCheckTimerOG;
		}

		// Energy drains only while unpaused; when it reaches zero TickDownEnergy sets gameOver.
		if (electricAveMode && !paused)
			TickDownEnergy ();

		if (colossusMode) {
			if (instructionsTimer > 0f) {
				instructionsTimer -= Time.deltaTime;

				// With instructionsTimerOG at 10, the first text shows while the timer is above 5
				// and the second from 5 down to 0; after that both are hidden.
				if (instructionsTimer > instructionsTimerOG / 2f) {
					instructionsText1.enabled = true;
					instructionsText2.enabled = false;
				} else {
					instructionsText2.enabled = true;
					instructionsText1.enabled = false;
				}
			} else {
				instructionsText1.enabled = false;
				instructionsText2.enabled = false;
			}

			// When the skip timer runs out, the timer jumps to half, so the second text takes over
			// on the next frame.
			if (instructionsText1.enabled && Input.GetButton ("MultiFlap"+xBoxX)) {
				instructionsSkipTimer -= Time.deltaTime;
				if (instructionsSkipTimer <= 0f) {
					instructionsTimer = instructionsTimerOG / 2f;
				}
			}
		}

		// In normal modes the score ticks only while the player is alive, not falling, and the
		// game is neither over, paused nor in colossus mode; shark mode checks only
		// fishPlayer.dead.
		if (!sharkAttackMode) {
			if (!player.dead && !player.falling && !gameOver && !colossusMode && !paused) {
				scoreTimer -= Time.deltaTime;
				if (scoreTimer <= 0f) { //update the score every x seconds
					UpdateScore (); //subtract from the score + update score text
					scoreTimer = scoreTimerOG;
				}
			}
		} else if (!fishPlayer.dead && !gameOver && !paused) {
			scoreTimer -= Time.deltaTime;
			if (scoreTimer <= 0f) { //update the score every x seconds
				UpdateScore (); //subtract from the score + update score text
				scoreTimer = scoreTimerOG;
			}
		}

		if (consecutiveBalloons == 20 && !freeze) {
			Freeze (1.5f);
			consecutiveBalloons = 0;
			GameObject[] balloons = GameObject.FindGameObjectsWithTag ("Balloon");
			foreach (GameObject balloon in balloons) {
				balloon.GetComponent<SpriteRenderer> ().color = specialRedBalloonColor;
				balloon.GetComponent<GreenBalloonControl> ().worthMore = true;
			}
		}
		
		// The freeze counts down only while unpaused; in balloon light mode the light range
		// shrinks by 2 per second, so a 1.5 second freeze takes it from 10 to 7 before it is reset
		// to 10.
		if (freeze && !paused) {
			freezeTime -= Time.deltaTime;
			if (balloonLightMode)
				player.pointLight.range -= Time.deltaTime * 2f;
			if (freezeTime <= 0f) {
				freeze = false;
				freezeTime = freezeTimeOG;
				if (balloonLightMode)
					player.pointLight.range = 10f;
			}
		}

		// Runs every frame while gameOver is set and rechecks the device each time, so the restart
		// prompt follows the current input device.
		if (gameOver) {
			
			if (ambientWind != null) {
				ambientWind.Stop ();
			}

			ControllerCheck ();

			gameOverText.enabled = true;

			if (keyboard)
				gameOverRestartText.text = "Press ESC to Restart";
			else if (playstationController)
				gameOverRestartText.text = "Press Options to Restart";
			else if (xboxController)
				gameOverRestartText.text = "Press Start to Restart";
			gameOverRestartText.enabled = true;

			Camera.main.GetComponent<CameraScript> ().freezeGO = true;

			// Saves the high score first, then reloads the current scene by build index, which
			// starts all of this state over.
			if (Input.GetButtonDown ("Pause"+xBoxX)) { //this is pretty much restart the scene
				SetHighScore ();
				SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex); // gameIndex = currentScene
			}
		}


	}

	public void UpdateScore() {
		// Only this overload calls RankCheck, so bonus points raise the rank only on a later tick.
		score += 10;
		scoreText.text = score.ToString ("000000");
		RankCheck (); //call the rank check
		HighScoreCheck (); // call the high score check
	}

	//version of update score that will increase by the 
	//balloon bonus order
	public void UpdateScore(string balloonOrBubble) {
		// The three checks are separate ifs but only one string can match; any other string adds
		// nothing and still refreshes the high score.
		if (balloonOrBubble == "balloon") {
			score += 300;
		} if (balloonOrBubble == "bubble") {
			score += 500;
		} if (balloonOrBubble == "redballoon") {
			score += 800;
		}
		if (scoreText != null) {
			scoreText.text = score.ToString ("000000");
		}
		HighScoreCheck (); // call the high score check
	}

	public void RankCheck() {
		// The rank moves at most one step per call: at score 310 with rankIndex 1 it goes from 50
		// to 49 and the next threshold becomes 600.
		if (score > 300 * rankIndex && rank > 1) {
			rank--;
			rankIndex++;
		}
		rankText.text = rank.ToString ();
	}

	public void HighScoreCheck() {
		// Changes only the value in memory; SetHighScore writes it to PlayerPrefs.
		if (score > highScore) {
			highScore = score;
		}
		topScoreText.text = highScore.ToString ("000000");
	}

	public void SetHighScore() {
		// GetInt returns 0 when the key is missing, so a first save always writes.
		if (highScore > PlayerPrefs.GetInt ("HighScore"+SceneManager.GetActiveScene().buildIndex)) {
			PlayerPrefs.SetInt ("HighScore"+SceneManager.GetActiveScene().buildIndex, highScore);
		}
	}

	/// <summary>
	/// Sets no length, so the freeze lasts for whatever freezeTime holds.
	/// </summary>
	public void Freeze() {
		freeze = true;
	}

	public void Freeze(float timeToFreeze) {
		freezeTime = timeToFreeze;
		freeze = true;
	}

	private void TickDownEnergy() {
		energyTimer -= Time.deltaTime;
		// The timer can go below zero, and that value still goes to the meter.
		if (energyTimer <= 0) {
			gameOver = true;
		}
		energyMeter.value = energyTimer;
	}

	public void PauseGame() {
		// Scene build index 0 never pauses.
		if (SceneManager.GetActiveScene ().buildIndex != 0) {
			if (!paused) {
				paused = true;
				// Pausing also sets freeze, and unpausing always clears it. A freeze that was
				// running when the game paused therefore ends on resume, whatever time it had
				// left, and its length and the light are restored as when it runs out.
				freeze = true;
				// Animators on "SceneBalloon" objects are enabled here; resuming leaves them as
				// they are.
				foreach (GameObject balloon in GameObject.FindGameObjectsWithTag ("SceneBalloon")) {
					balloon.GetComponent<Animator> ().enabled = true;
				}
				if (!GM.sharkAttackMode) {
					// Horizontal velocity is zeroed and the player and camera positions are saved
					// before the player is moved to the pause point.
					player.velocity.x = 0f;
					playerPosWhenPausing = player.transform.position;
					cameraPosWhenPausing = Camera.main.transform.position;
					player.transform.position = pausePosition;
				} else {
					fishPlayer.velocity.x = 0f;
					playerPosWhenPausing = fishPlayer.transform.position;
					cameraPosWhenPausing = Camera.main.transform.position;
					fishPlayer.transform.position = pausePosition;
				}
				if (colossusMode)
					Camera.main.orthographicSize = 5f;
				if (GetComponent<AudioLowPassFilter> () != null) { 
					GetComponent<AudioLowPassFilter> ().enabled = true;//this is just low pass in case you flap at same time as pausing
				}
			} else {
				//unpause
				paused = false;
				freeze = false;
				freezeTime = freezeTimeOG;
				if (balloonLightMode)
					player.pointLight.range = 10f;
				if (!GM.sharkAttackMode) {
					// The saved position is restored 0.05 higher on y.
					player.transform.position = new Vector3 (playerPosWhenPausing.x, playerPosWhenPausing.y + 0.05f, playerPosWhenPausing.z);
				} else {
					fishPlayer.transform.position = new Vector3 (playerPosWhenPausing.x, playerPosWhenPausing.y + 0.05f, playerPosWhenPausing.z);
				}
				Camera.main.transform.position = cameraPosWhenPausing;
				if (colossusMode)
					Camera.main.orthographicSize = 15f;
				if (GetComponent<AudioLowPassFilter> () != null) { 
					GetComponent<AudioLowPassFilter> ().enabled = false;
				}
			}
		}
	}

	public void ControllerCheck() {
		// Clearing first means that entries kept by the resize hold no names from an earlier
		// check.
		Array.Clear (currentControllers, 0, currentControllers.Length);
		Array.Resize (ref currentControllers, Input.GetJoystickNames ().Length);
		int countEmpty = 0;
		// On macOS an empty joystick list, or one of only empty names, switches to keyboard.
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor) {
			// TrueForAll is true on an empty array, so having no joysticks at all also selects the
			// keyboard.
			if (Array.TrueForAll (Input.GetJoystickNames (), string.IsNullOrEmpty)) {
				xBoxX = string.Empty;
				keyboard = true;
				theControllerIs = 0;
				playstationController = false;
				xboxController = false;
				if (!sharkAttackMode) {
					GameObject.Find ("Player").GetComponent<PlayerControl> ().xBoxX = xBoxX;
				} else {
					fishPlayer.xBoxX = xBoxX;
				}
			} else {
				// When several pads are recognised, the last one in the list decides the flags;
				// names that are not recognised and not empty leave the previous device in place.
				for (int i = 0; i < Input.GetJoystickNames ().Length; i++) {
					currentControllers [i] = Input.GetJoystickNames () [i].ToLower ();
					if (currentControllers [i].Contains ("xbox")) {
						xboxController = true;
						theControllerIs = 1;
						xBoxX = "X";
						if (!sharkAttackMode) {
							player.xBoxX = xBoxX;
						} else {
							fishPlayer.xBoxX = xBoxX;
						}
						keyboard = false;
						playstationController = false;
					} else if (currentControllers [i] == "sony computer entertainment wireless controller") {
						playstationController = true;
						theControllerIs = 2;

						xBoxX = string.Empty;
						if (!sharkAttackMode) {
							player.xBoxX = xBoxX;
						} else {
							fishPlayer.xBoxX = xBoxX;
						}
						keyboard = false;
						xboxController = false;
					} else if (currentControllers [i] == string.Empty) {
						countEmpty++;
					}
				}	
			}
		} else {
			for (int i = 0; i < Input.GetJoystickNames ().Length; i++) {
				currentControllers [i] = Input.GetJoystickNames () [i].ToLower ();
				if (currentControllers [i].Contains ("xbox")) {
					xboxController = true;
					theControllerIs = 1;
					xBoxX = "X";
					if (!sharkAttackMode) {
						player.xBoxX = xBoxX;
					} else {
						fishPlayer.xBoxX = xBoxX;
					}
					keyboard = false;
					playstationController = false;
				} else if (currentControllers [i] == "wireless controller") {
					playstationController = true;
					theControllerIs = 2;
					
					xBoxX = string.Empty;
					if (!sharkAttackMode) {
						player.xBoxX = xBoxX;
					} else {
						fishPlayer.xBoxX = xBoxX;
					}
					keyboard = false;
					xboxController = false;
				} else if (currentControllers [i] == string.Empty) {
					countEmpty++;
				}
			}
			// With no joysticks both sides are 0, so the keyboard is selected; any non-empty name,
			// even one not recognised, prevents this.
			if (countEmpty == Input.GetJoystickNames ().Length) {
				keyboard = true;
				theControllerIs = 0;
				xboxController = false;
				playstationController = false;
				xBoxX = string.Empty;
				if (!sharkAttackMode) {
					player.xBoxX = xBoxX;
				} else {
					fishPlayer.xBoxX = xBoxX;
				}
			}
		}

		// A notification appears only when the device code differs from the last check's.
		if (!firstControllerCheck && theControllerIs != theControllerWas) {
			ShowNotificationPanel ();
		}

		theControllerWas = theControllerIs;

		if (firstControllerCheck) {
			firstControllerCheck = false;
		}
	}

	/// <summary>
	/// Looks the panel up by name on every call, sets its stay time to 1, picks the text from
	/// theControllerIs, restores white colours to undo any earlier fade, enables the panel and
	/// text, then plays the sound.
	/// </summary>
	public void ShowNotificationPanel() {
		GameObject panel = GameObject.Find ("ControllerNotificationPanel");
		panel.GetComponent<PanelFadeAndDie> ().stayTimer = 1f;
		switch (theControllerIs) {
		case 0:
			panel.GetComponent<PanelFadeAndDie> ().panelText.text = "Controller Disconnected\nUse Keyboard";
			break;
		case 1:
			panel.GetComponent<PanelFadeAndDie> ().panelText.text = "Controller Connected:\nXBox";
			break;
		case 2:
			panel.GetComponent<PanelFadeAndDie> ().panelText.text = "Controller Connected:\nPS4";
			break;
		}

		panel.GetComponent<PanelFadeAndDie> ().thisPanel.canvasRenderer.SetColor (Color.white);
		panel.GetComponent<PanelFadeAndDie> ().panelText.canvasRenderer.SetColor (Color.white);
		panel.GetComponent<PanelFadeAndDie> ().thisPanel.enabled = true;
		panel.GetComponent<PanelFadeAndDie> ().panelText.enabled = true;	

		controllerNotificationSource.Play ();
	}
}
