/*
 * Spawns copies of the water prefab offset from this object; Start fixes the offset once, and each
 * SpawnNewWater call uses the game mode to pick its axis and side.
 */
using UnityEngine;

public class WaterSpawner : MonoBehaviour 
{

	public GameObject screenOfWaterPrefab;

	public float xPosToSpawn;
	
	// Use this for initialization
	void Start ()
	{
		if(!GameManager.GM.sharkAttackMode)
		{
			xPosToSpawn = transform.position.x - 230.2f;
		}
		else
		{
			// In shark mode this holds a y value, 50 above the spawner.
			xPosToSpawn = transform.position.y +50;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SpawnNewWater()
	{
		if(!GameManager.GM.sharkAttackMode && !GameManager.GM.balloonRightMode)
		{
			Instantiate (screenOfWaterPrefab, new Vector3 (xPosToSpawn, transform.position.y, transform.position.z), Quaternion.identity);
		}
		else if(GameManager.GM.sharkAttackMode)
		{
			Instantiate (screenOfWaterPrefab, new Vector3 (transform.position.x, xPosToSpawn, transform.position.z), Quaternion.identity);
		}
		else if(GameManager.GM.balloonRightMode)
		{
			// Mirrors the offset across the spawner: with x at 100, xPosToSpawn is -130.2, so
			// water appears at 330.2.
			Instantiate (screenOfWaterPrefab, new Vector3 (2 * transform.position.x - xPosToSpawn, transform.position.y, transform.position.z), Quaternion.identity);
		}
	}
}
