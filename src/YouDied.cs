using UnityEngine;

public class YouDied : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Kills the player when this collider touches a spark.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col)
	{
		//if player collides with the spark
		if(col.gameObject.tag == "Spark")
		{
			//die
			GetComponentInParent<FishControl>().dead = true;
			// Setting gameOver also starts the sun's looping laugh in SunControl.
			GameManager.GM.gameOver = true;
		}
	}
}
