using UnityEngine;
using UnityEngine.SceneManagement;

public class slbScript : MonoBehaviour 
{
	//used for different scenes collisions
	public int sceneToLoad;

	//used strictly for the resume button
	public bool resumeGame;

	public bool quitGame;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	//sets it to true so that level 1 can always be accessed
	//reads in player collisions and changes scenes
	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			if(!resumeGame)
			{
				if(quitGame)
				{
					Application.Quit();
				}
				else
				{
					// Marks the scene before the one being loaded as played, e.g. loading scene 3
					// sets GameHasBeenPlayed2.
					PlayerPrefsX.SetBool("GameHasBeenPlayed" + (sceneToLoad - 1 ), true);

					SceneManager.LoadScene (sceneToLoad);
				}
			}
			else
			{
				// Resume takes priority; quitGame and sceneToLoad are ignored when resumeGame is
				// set.
				GameManager.GM.PauseGame();
			}
		}
	}
}
