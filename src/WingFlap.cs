using UnityEngine;

/// <summary>
/// Shows wings[1] while single flap is held and toggles the sprites every resetTimerOG seconds
/// while multi flap is held.
/// </summary>
public class WingFlap : MonoBehaviour 
{
	//the wings array for the "flapping" animation
	public Sprite[] wings;

	//gets the sprite of the player    	
	private SpriteRenderer sr;

	//timer for the flapping mechanic
	public float resetTimer, resetTimerOG;

	//bool for single flapping
	public bool reset;

	// Use this for initialization
	void Start () 
	{
		sr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		//for the single flap
		if(Input.GetButtonDown("SingleFlap" + GameManager.GM.xBoxX))
		{
			// wings needs at least two sprites; [0] is the rest pose.
			sr.sprite = wings[1];
		}

		if(Input.GetButtonUp("SingleFlap" + GameManager.GM.xBoxX))
		{
			sr.sprite = wings[0];
		}
	
		//for the fast flapping mechanics
		if(Input.GetButton("MultiFlap" + GameManager.GM.xBoxX))
		{
			// The timer only runs while the button is held, so a partial countdown carries over to
			// the next press.
			resetTimer -= Time.deltaTime;
		
			if(resetTimer <= 0)
			{
				if(sr.sprite == wings[0])
				{
					sr.sprite = wings[1];
				}
				else	
				{
					sr.sprite = wings[0];
				}
				
				//reset the reset timer
				resetTimer = resetTimerOG;
			}
		}
	}
}
