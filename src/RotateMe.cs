/*
 * Spins its transform about each enabled local axis, in z, x, y order, by speed degrees each
 * frame, so the spin rate follows the frame rate.
 */
using UnityEngine;

public class RotateMe : MonoBehaviour {
    public float speed;
    public bool xAxis;
    public bool yAxis;
    public bool zAxis;

	// Use this for initialization
	void Start () {
		    
	}
	
	// Update is called once per frame
	void Update () {
        if (zAxis)
        {
            transform.Rotate(Vector3.forward * speed);
        }
        if (xAxis)
        {
            transform.Rotate(Vector3.right * speed);
        }
        if (yAxis)
        {
            transform.Rotate(Vector3.up * speed);
        }        
    }
}
