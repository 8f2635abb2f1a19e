using UnityEngine;
using UnityEngine.UI;
public class TextBlink : MonoBehaviour {

	public float blinkTimer;
	public float blinkTimerOG;
	Text myText;

	// Use this for initialization
	void Start () 
	{
		myText = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		blinkTimer -= Time.deltaTime;

		if (blinkTimer <= 0)
		{
			// Any non-white color, including the starting one, switches to white.
			if (myText.color == Color.white)
			{
				myText.color = Color.clear;
			}
			else
			{
				myText.color = Color.white;
			}
			// At zero or below, the text toggles every frame.
			blinkTimer = blinkTimerOG;

		}
	}
}
