using System;
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using System.Collections.Generic;


public class TrippyCamControl : MonoBehaviour
{
	//the index of the random effect chosen
	public int camEffectIndex;

	//the timer when an existing cam effect 
	public float turnOldestOffTimer, turnOldestOffTimerOG;

	//the list of image effects
	public List<Component> effectsList;

	//the list of order of effects?
	public List<Component> orderOfEffects;

	//when to start tickingdown
	public bool turnOffTickDown;
	
	// Use this for initialization
	void Start () 
	{
		//iterate through every image effect attached to this gameObject.
		foreach(Component comp in GetComponents<Component>())
		{
			//Get the full name of the component's type.
			var typeName = Convert.ToString(comp.GetType());
			
			//only the parts of our image effect pipeline are added
			if(typeName.Contains("UnityStandardAssets.ImageEffects"))
				effectsList.Add (comp);
		}

		// The swing script is treated as one more effect that can be switched on and off.
		effectsList.Add(GetComponent<SwingMeScript>());

		foreach ( Component effect in effectsList)
		{
			// Every effect starts disabled; they are enabled only by ApplyRandomEffect.
			TurnOffEffect(Convert.ToString(effect.GetType()));

		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		//if the gameObject turnOffTimer has started
		if(turnOffTickDown && !GameManager.GM.paused)
		{
			//tick it down
			turnOldestOffTimer -= Time.deltaTime;

			//if the tickdown has reached 0 or below(very rare)
			if(turnOldestOffTimer <= 0)
			{
				//if the oldest image effect still functioning is not empty
				if(orderOfEffects.Count != 0)
				{
					//set the rotation to 0 if the value at the front is the swing me script.
					if(Convert.ToString(orderOfEffects[0].GetType()) == "SwingMeScript")
					{
						// Resets the tilt left by the swing before that script is disabled.
						transform.rotation = Quaternion.identity;
					}
						

					//turn off the oldest current effect passed in
					(GetComponent (orderOfEffects[0].GetType()) as MonoBehaviour).enabled = false;
					
					//once the effect is off, remove it from the list
					orderOfEffects.Remove(orderOfEffects[0]);

				}
				//if the orderofeffects is empty then just turnofftimer and disable the reverb
				else
				{
					// Once the queue is empty the countdown stops and the reverb is switched off.
					turnOffTickDown = false;
					GetComponent<AudioReverbZone>().enabled = false;
				}

				//reset the timer automatically after the turnOffOldest Effect
				turnOldestOffTimer = turnOldestOffTimerOG;
			}
		}
	}


	//checks whether the effect at the given index is on
	public bool EffectIsOn(int effectIndex)
	{
		// effectIndex must be a valid index into effectsList.
		return (GetComponent (effectsList[effectIndex].GetType()) as MonoBehaviour).enabled;
	}
	
	//turns off the effect of the given type
	public void TurnOffEffect(string camEffectType)
	{
		(GetComponent (camEffectType) as MonoBehaviour).enabled = false; 	
	}
	
	//just apply a random effect after stupid alert occurs
	public void ApplyRandomEffect()
	{
		//get a random value from the list range
		camEffectIndex = UnityEngine.Random.Range(0, effectsList.Count);

		//if it's not enabled then enable it
		if(!EffectIsOn(camEffectIndex))
		{
			(GetComponent (effectsList[camEffectIndex].GetType()) as MonoBehaviour).enabled = true;
			
			//add it to the list of our effects cause they are being stupid
			orderOfEffects.Add(effectsList[camEffectIndex]);

			//tickdown for the turnoldesteffectoff
			turnOffTickDown = true;
		}

		// Reverb is enabled on every call, even when the chosen effect was already on.
		if(!GetComponent<AudioReverbZone>().enabled)
		{
			GetComponent<AudioReverbZone>().enabled = true;
		}
	}

}
