/*
 * Makes a select-screen balloon act as a mode button: Start finds the labels and GameSelectManager
 * by object name, and when the player collides it writes this balloon's mode and fun text into
 * those labels and asks the manager to load sceneToLoad with this balloon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneSelectBalloonControl : MonoBehaviour {
    public string gameModeText;
    public string funAmount;
    public int sceneToLoad;
    public Vector3 sceneLoadingBalloonLoc;
    public Text topScoreText;
    public Text rankText;
    public GameSelectManager GSM;

	// Use this for initialization
	void Start () {
        sceneLoadingBalloonLoc = GameObject.Find("SceneLoadingBalloonLocation").transform.position;
        topScoreText = GameObject.Find("TopScoreText").GetComponent<Text>();
        rankText = GameObject.Find("RankText").GetComponent<Text>();
        GSM = GameObject.Find("GameSelectScreenManager").GetComponent<GameSelectManager>();
    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            topScoreText.text = gameModeText;
            rankText.text = funAmount;

            GSM.SwitchOnSceneLoader(sceneToLoad, gameObject);
        }
    }
}
