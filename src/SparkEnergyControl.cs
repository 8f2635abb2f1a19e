/*
 * Flies a collected energy blob into the EnergyMeter: Start reparents it there keeping its world
 * position, Update moves its local position toward the meter's origin by speed units per frame,
 * and on arrival it adds one to energyTimer, up to 5, then destroys itself.
 */
using UnityEngine;

public class SparkEnergyControl : MonoBehaviour {
    public float speed;
    public GameObject energyMeter;

	// Use this for initialization
	void Start () {
        energyMeter = GameObject.Find("EnergyMeter");
        gameObject.transform.SetParent(energyMeter.transform);
    }
	
	// Update is called once per frame
	void Update () {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, speed);
        if(transform.localPosition == Vector3.zero)
        {
            if (GameManager.GM.energyTimer < 5)
            {
                GameManager.GM.energyTimer += 1;
            }            
            Destroy(gameObject);
        }
    }
}
