using UnityEngine;

public class SwingMeScript : MonoBehaviour 
{
	//clamps the left/right movement
	public float minBound, maxBound;

	//used to set the z value of the rotate
	public float zVal;

	public float rotateSpeed;

	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// rotation.z is the quaternion component, not degrees, so bounds are given as hundredths,
		// e.g. maxBound 10 means z above 0.1.
		if(transform.rotation.z > (maxBound / 100) || transform.rotation.z < (minBound / 100))
		{	
			// The speed flips every frame the rotation is out of bounds, which turns the swing
			// back.
			rotateSpeed *= -1;
		}

		gameObject.transform.Rotate (Vector3.forward * rotateSpeed);

	}
}
