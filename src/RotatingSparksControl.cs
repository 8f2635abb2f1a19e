using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks or tags objects.
/// </summary>
public class RotatingSparksControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
