/*
 * Runs the game-select scene. Start restores which games were played from PlayerPrefs and ticks
 * their check marks; once every game is played, Update hides the red platforms one at a time and
 * then shows the flap outline. Each frame Update also counts down an idle timer that reloads scene
 * 0, rescans joysticks after a quiet spell, handles the reset combo and drives the pause overlay,
 * whose fade runs in PauseMenuAppear while the stretch and shrink flags animate the prompt's
 * width. ControllerCheck picks the xBoxX suffix added to every button name, copies it to the
 * player and announces changes through ShowNotificationPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameSelectManager : MonoBehaviour
{
    public GameObject sceneLoadingBalloon;
    public GameObject[] gameModeBalloons;
    public GameObject pauseImage, gameOverTextImage;
    public List<GameObject> redPlatforms;
    /// <summary>
    /// Index of the next red platform to hide; it runs from 0 up to redPlatforms.Count, and
    /// reaching the count turns the flap outline on.
    /// </summary>
    int redPlatformIndex;
    /// <summary>
    /// destroyRed counts down to the next platform hide and is refilled from destroyRedOG; textX is
    /// the pause prompt's current horizontal scale, moved toward 1 or 0 by the stretch and shrink
    /// flags.
    /// </summary>
    public float stretchSpeed, textStretchSpeed, textX, destroyRed, destroyRedOG;
    public Color pauseColor;
    /// <summary>
    /// pauseCD blocks further Pause presses until a stretch or shrink animation finishes.
    /// </summary>
    public bool stretch, shrink, pauseCD, destroyRedPlats;
    public RectTransform gameOverRect;
    AudioSource audSource;
    public AudioClip[] gameSelectClips;
    public SpriteRenderer flapOutline;
    /// <summary>
    /// One flag per SceneBalloon, read from PlayerPrefs keys GameHasBeenPlayed0, GameHasBeenPlayed1
    /// and so on; checkMarkSprites is indexed in step with it.
    /// </summary>
    public bool[] gameHasBeenPlayed;
    public bool clearPP, allGamesPlayed;
    Text gameOverText;

    public SpriteRenderer[] checkMarkSprites;

    public bool playstationController, xboxController, keyboard;
    bool firstControllerCheck = true;
    /// <summary>
    /// Lower-cased joystick names from the last scan, resized to the current joystick count each
    /// time.
    /// </summary>
    public string[] currentControllers;

    /// <summary>
    /// Idle countdown: reaching zero reloads scene 0, and any flap press refills it from
    /// resetTimerOG.
    /// </summary>
    public float resetTimer, resetTimerOG;

    /// <summary>
    /// Suffix added to every button name: "X" for an Xbox pad and empty for keyboard or
    /// PlayStation, so one set of button names serves keyboard and PlayStation and another serves
    /// Xbox.
    /// </summary>
    public string xBoxX;

    public PlayerControl player;

    public float controllerCheckTimer, controllerCheckTimerOG;
    /// <summary>
    /// Input type codes: 0 keyboard, 1 Xbox, 2 PlayStation; comparing the previous code with the
    /// current one decides whether the notification panel appears.
    /// </summary>
    int theControllerWas, theControllerIs;

    void Start()
    {
        player = GameObject.Find("Player").GetComponent<PlayerControl>();
        gameOverText = GameObject.Find("GameOverText").GetComponent<Text>();
        audSource = GetComponent<AudioSource>();
        flapOutline = GameObject.Find("flapOutline").GetComponent<SpriteRenderer>();
        // The outline stays hidden until every red platform has been removed.
        flapOutline.enabled = false;
        sceneLoadingBalloon = GameObject.Find("SceneLoadingBalloon1");
        sceneLoadingBalloon.SetActive(false);
        pauseImage = GameObject.Find("PauseImage");
        gameOverTextImage = pauseImage.GetComponentInChildren<Text>().gameObject;
        // The overlay starts hidden; Update uses this Image's enabled state to tell whether the
        // pause menu is open.
        pauseImage.GetComponent<Image>().enabled = false;
        gameOverTextImage.GetComponent<Text>().enabled = false;
        gameOverRect = gameOverTextImage.GetComponent<RectTransform>();

        // Only platforms named exactly RedPlatform are collected, and they are later hidden in the
        // order they were added.
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Platform"))
        {
            if (g.name == "RedPlatform")
            {
                redPlatforms.Add(g);
            }
        }

        // The length comes from the number of SceneBalloon objects, so checkMarkSprites needs at
        // least that many entries.
        gameHasBeenPlayed = new bool[GameObject.FindGameObjectsWithTag("SceneBalloon").Length];


        // With clearPP set, the stored flags are wiped before they are read, so every game starts
        // unplayed.
        if (clearPP)
        {
            for (int i = 0; i < gameHasBeenPlayed.Length; i++)
            {
                PlayerPrefsX.SetBool("GameHasBeenPlayed" + i, false);
            }
        }


        // Starts true and turns false at the first unplayed game; with no SceneBalloon objects it
        // stays true and platform removal begins at once.
        allGamesPlayed = true;
        for (int i = 0; i < gameHasBeenPlayed.Length; i++)
        {
            gameHasBeenPlayed[i] = PlayerPrefsX.GetBool("GameHasBeenPlayed" + i, false);

            if (!gameHasBeenPlayed[i])
            {
                checkMarkSprites[i].enabled = false;
                allGamesPlayed = false;
            }
            else
            {
                checkMarkSprites[i].enabled = true;
            }
        }

        if(allGamesPlayed)
        {
            destroyRedPlats = true;
        }

        // The first scan sets the input type without showing the notification panel.
        ControllerCheck();

    }

    void Update()
    {
        resetTimer -= Time.deltaTime;

        if (resetTimer <= 0f)
        {
            SceneManager.LoadScene(0);
        }


        if (Input.GetButtonDown("SingleFlap" + xBoxX) || Input.GetButtonDown("MultiFlap" + xBoxX))
        {
            resetTimer = resetTimerOG;
        }

        // The controller scan is skipped while the player is flapping and re-runs only after
        // controllerCheckTimerOG seconds without flaps.
        if (!Input.GetButtonDown("SingleFlap" + xBoxX) && !Input.GetButton("MultiFlap" + xBoxX))
        {
            controllerCheckTimer -= Time.deltaTime;

            if (controllerCheckTimer <= 0f)
            {
                ControllerCheck();
                controllerCheckTimer = controllerCheckTimerOG;
            }
        }
        else
        {
            controllerCheckTimer = controllerCheckTimerOG;
        }

        // Reset1 and Reset2 must be held while Reset3 is pressed; progress and high scores are
        // wiped before the reload.
        if (Input.GetButton("Reset1" + xBoxX) && Input.GetButton("Reset2" + xBoxX) && Input.GetButtonDown("Reset3" + xBoxX))
        {
            ResetGame();
            SceneManager.LoadScene(0);
        }

        // Each frame Lerp moves textX a fraction deltaTime*textStretchSpeed of the way to 1, so it
        // slows near the end and is cut off at 0.9. For example, speed 5 at 0.02 s per frame gives
        // 0, 0.1, 0.19, 0.271. Finishing clears pauseCD so Pause works again.
        if (stretch)
        {
            if (textX < 0.9)
            {
                textX = Mathf.Lerp(textX, 1, Time.deltaTime * textStretchSpeed);
                gameOverTextImage.GetComponent<RectTransform>().localScale = new Vector3(textX, gameOverRect.localScale.y, gameOverRect.localScale.z);
            }
            else
            {
                pauseCD = false;
                stretch = false;
            }
        }

        // Mirrors the stretch toward 0; below 0.005 the prompt text is disabled, and
        // PauseMenuAppear reads that as the closed state.
        if (shrink)
        {
            if (textX > 0.005)
            {
                textX = Mathf.Lerp(textX, 0, Time.deltaTime * textStretchSpeed);
                gameOverTextImage.GetComponent<RectTransform>().localScale = new Vector3(textX, gameOverRect.localScale.y, gameOverRect.localScale.z);
            }
            else
            {
                pauseCD = false;
                shrink = false;
                pauseImage.GetComponentInChildren<Text>().enabled = false;
            }
        }

        if (Input.GetButtonDown("Pause" + xBoxX) && !pauseCD)
        {
            audSource.clip = gameSelectClips[0];
            audSource.Play();

            pauseCD = true;

            // Opening enables the Image at a clear colour so the fade starts transparent; closing
            // fades it to clear while the prompt shrinks.
            if (!pauseImage.GetComponent<Image>().enabled)
            {
                pauseImage.GetComponent<Image>().enabled = true;

                pauseImage.GetComponent<Image>().canvasRenderer.SetColor(Color.clear);

                StartCoroutine(PauseMenuAppear(pauseColor));
            }
            else
            {
                StartCoroutine(PauseMenuAppear(Color.clear));

                // The shrink starts from a wider scale, e.g. 0.9 jumps to 1.2 before narrowing.
                textX += 0.3f;
                shrink = true;
            }
        }

        // While the overlay is up and no animation runs, SingleFlap quits the application.
        if (pauseImage.GetComponent<Image>().enabled && !pauseCD && Input.GetButtonDown("SingleFlap" + xBoxX))
        {
            Application.Quit();
        }

        // One platform is hidden every destroyRedOG seconds, with its renderer and collider turned
        // off and clip 1 played; e.g. three platforms with destroyRed and destroyRedOG at 1 hide
        // at about 1, 2 and 3 seconds.
        if (destroyRedPlats && redPlatformIndex < redPlatforms.Count)
        {
            destroyRed -= Time.deltaTime;
            if (destroyRed <= 0f)
            {
                audSource.clip = gameSelectClips[1];
                audSource.Play();

                redPlatforms[redPlatformIndex].GetComponent<SpriteRenderer>().enabled = false;
                redPlatforms[redPlatformIndex].GetComponent<BoxCollider2D>().enabled = false;
                redPlatformIndex++;
                destroyRed = destroyRedOG;
            }
        }
        else if (destroyRedPlats && redPlatformIndex == redPlatforms.Count && !flapOutline.enabled)
        {
            // Runs once the index equals the list count, turning the outline on a single time.
            flapOutline.enabled = true;
        }
    }

    /// <summary>
    /// Activates the loading balloon with the scene index and disables collision and the pulsing
    /// sprite on the chosen balloon. Every other SceneBalloon gets its collider, Animator and
    /// pulsing sprite back, so an earlier choice becomes selectable again.
    /// </summary>
    public void SwitchOnSceneLoader(int sceneToLoad, GameObject balloonToTurnOff)
    {
        sceneLoadingBalloon.SetActive(true);
        sceneLoadingBalloon.GetComponent<slbScript>().sceneToLoad = sceneToLoad;

        foreach (GameObject g in GameObject.FindGameObjectsWithTag("SceneBalloon"))
        {
            if(g == balloonToTurnOff)
            {
                g.GetComponent<BoxCollider2D>().enabled = false;

                if(g.GetComponentInChildren<PulsingScale>() != null)
                {
                    g.GetComponentInChildren<PulsingScale>().gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            else
            {
                g.GetComponent<BoxCollider2D>().enabled = true;
                g.GetComponent<Animator>().enabled = true;

                if (g.GetComponentInChildren<PulsingScale>() != null)
                {
                    g.GetComponentInChildren<PulsingScale>().gameObject.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
        }
    }

    public void ResetAllBalloons()
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("SceneBalloon"))
        {
            g.GetComponent<BoxCollider2D>().enabled = true;
            g.GetComponent<Animator>().enabled = true;

            if (g.GetComponentInChildren<PulsingScale>() != null)
            {
                g.GetComponentInChildren<PulsingScale>().gameObject.GetComponent<SpriteRenderer>().enabled = true;
            }
        }

        // GameObject.Find returns only active objects, so the loading balloon is hidden only when
        // it is currently shown.
        if (GameObject.Find("SceneLoadingBalloon1") != null)
        {
            GameObject.Find("SceneLoadingBalloon1").SetActive(false);
        }
    }

    /// <summary>
    /// Cross-fades the overlay, alpha included and in scaled time, over stretchSpeed seconds, then
    /// waits until the renderer colour equals the target exactly. If the prompt text is disabled at
    /// that point, the menu has just opened, so the input type is rechecked, the matching quit
    /// prompt is written and the stretch starts from 0. Otherwise the overlay Image is disabled.
    /// </summary>
    IEnumerator PauseMenuAppear(Color targetColor)
    {
        pauseImage.GetComponent<Image>().CrossFadeColor(targetColor, stretchSpeed, false, true);
        yield return new WaitUntil(() => pauseImage.GetComponent<Image>().canvasRenderer.GetColor() == targetColor);

        if (!pauseImage.GetComponentInChildren<Text>().enabled)
        {
            ControllerCheck();
            // With no input flag set, the text keeps its previous content.
            if (keyboard)
            {
                gameOverText.text = "Quit?\nESC: Not Yet\nJ: Right now";
            }
            else if (playstationController)
            {
                gameOverText.text = "Quit?\nOptions: Not Yet\nX: Right now";
            }
            else if (xboxController)
            {
                gameOverText.text = "Quit?\nStart: Not Yet\nA: Right now";
            }
            gameOverText.enabled = true;
            textX = 0;
            stretch = true;
        }
        else
        {
            pauseImage.GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Outside macOS, any name containing xbox or matching the PlayStation name sets that type, and
    /// a later match overwrites an earlier one. If every name is empty, or there are none, keyboard
    /// is chosen; e.g. names "" and "xbox one controller" give Xbox with suffix X. Non-empty names
    /// that match nothing leave the previous type in place.
    /// </summary>
    public void ControllerCheck() // sets player controls correctly based on the joysticks connected
    {
        System.Array.Clear(currentControllers, 0, currentControllers.Length);
        System.Array.Resize(ref currentControllers, Input.GetJoystickNames().Length);

        int numOfEmptyStrings = 0;

        // On macOS an empty joystick list, or one of only empty names, means keyboard; the
        // PlayStation pad also reports a longer name there than on other platforms.
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (System.Array.TrueForAll(Input.GetJoystickNames(), string.IsNullOrEmpty))
            {
                xBoxX = "";
                keyboard = true;
                theControllerIs = 0;
                playstationController = false;
                xboxController = false;
                player = GameObject.Find("Player").GetComponent<PlayerControl>();
                player.xBoxX = xBoxX;
            }
            else
            {
                for (int i = 0; i < Input.GetJoystickNames().Length; i++)
                {
                    currentControllers[i] = Input.GetJoystickNames()[i].ToLower();
                    if (currentControllers[i].Contains("xbox"))
                    {
                        xboxController = true;
                        theControllerIs = 1;
                        xBoxX = "X";
                        player.xBoxX = xBoxX;
                        keyboard = false;
                        playstationController = false;
                    }
                    else if (currentControllers[i] == "sony computer entertainment wireless controller")
                    {
                        playstationController = true;
                        theControllerIs = 2;
                        xBoxX = "";
                        player.xBoxX = xBoxX;
                        keyboard = false;
                        xboxController = false;
                    }
                    else if (currentControllers[i] == "")
                    {
                        numOfEmptyStrings++;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < Input.GetJoystickNames().Length; i++)
            {
                currentControllers[i] = Input.GetJoystickNames()[i].ToLower();
                if (currentControllers[i].Contains("xbox"))
                {
                    xboxController = true;
                    theControllerIs = 1;
                    xBoxX = "X";
                    player.xBoxX = xBoxX;
                    keyboard = false;
                    playstationController = false;
                }
                else if (currentControllers[i] == "wireless controller")
                {
                    playstationController = true;
                    theControllerIs = 2;
                    xBoxX = "";
                    player.xBoxX = xBoxX;
                    keyboard = false;
                    xboxController = false;
                }
                else if (currentControllers[i] == "")
                {
                    numOfEmptyStrings++;
                }
            }

            if (numOfEmptyStrings == Input.GetJoystickNames().Length)
            {
                keyboard = true;
                theControllerIs = 0;
                xboxController = false;
                playstationController = false;
                xBoxX = "";
                player.xBoxX = xBoxX;
            }
        }

        // Shows the panel only on later scans and only when the code changed, e.g. from 1 (Xbox)
        // to 0 (keyboard).
        if (!firstControllerCheck && theControllerIs != theControllerWas)
        {
            ShowNotificationPanel();
        }

        theControllerWas = theControllerIs;

        if (firstControllerCheck)
        {
            firstControllerCheck = false;
        }
    }

    /// <summary>
    /// Finds ControllerNotificationPanel by name, so it must be active. Fills its text for the
    /// current code, sets panel and text to opaque white, enables both, sets stayTimer to 1 and
    /// plays clip 2.
    /// </summary>
    public void ShowNotificationPanel()
    {
        GameObject panelObj = GameObject.Find("ControllerNotificationPanel");

        panelObj.GetComponent<PanelFadeAndDie>().stayTimer = 1f;
        switch (theControllerIs)
        {
            case 0:
                panelObj.GetComponent<PanelFadeAndDie>().panelText.text = "Controller Disconnected\nUse Keyboard";
                break;
            case 1:
                panelObj.GetComponent<PanelFadeAndDie>().panelText.text = "Controller Connected:\nXBox";
                break;
            case 2:
                panelObj.GetComponent<PanelFadeAndDie>().panelText.text = "Controller Connected:\nPS4";
                break;
        }
        panelObj.GetComponent<PanelFadeAndDie>().thisPanel.canvasRenderer.SetColor(Color.white);
        panelObj.GetComponent<PanelFadeAndDie>().panelText.canvasRenderer.SetColor(Color.white);
        panelObj.GetComponent<PanelFadeAndDie>().thisPanel.enabled = true;
        panelObj.GetComponent<PanelFadeAndDie>().panelText.enabled = true;
        audSource.clip = gameSelectClips[2];
        audSource.Play();
    }

    public void ResetGame()
    {
        // Clears every played flag both in PlayerPrefs and in memory, and hides each check mark.
        for (int i = 0; i < gameHasBeenPlayed.Length; i++)
        {
            PlayerPrefsX.SetBool("GameHasBeenPlayed" + i, false);
            gameHasBeenPlayed[i] = PlayerPrefsX.GetBool("GameHasBeenPlayed" + i);
            checkMarkSprites[i].enabled = false;
        }

        foreach (GameObject g in redPlatforms)
        {
            g.GetComponent<SpriteRenderer>().enabled = true;
            g.GetComponent<BoxCollider2D>().enabled = true;
        }

        // Removal state is rewound only when the outline is showing, which happens after all
        // platforms were hidden.
        if (flapOutline.enabled)
        {
            redPlatformIndex = 0;
            destroyRedPlats = false;
            flapOutline.enabled = false;
        }

        // Sets HighScore0, HighScore1 and so on to 25000 for each scene in the build.
        for(int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
        {
            PlayerPrefs.SetInt("HighScore" + i, 25000);
        }

        ResetAllBalloons();
    }
}
