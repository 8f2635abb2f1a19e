/*
 * Places one green balloon when the spawner starts. In the normal mode it picks a random height in
 * the spawner's column, and in shark attack mode a random horizontal spot on the spawner's row.
 */
using System;
using UnityEngine;

public class BalloonSpawner : MonoBehaviour
{
        public GameObject greenBalloonPrefab;
        // Start is called before the first frame update
        void Start()
        {
                if (!GameManager.GM.sharkAttackMode)
                {
                        // The range is measured from the world origin using the camera's
                        // half-height, not offset by the camera position; with an orthographicSize
                        // of 5, y falls between -2 and 3.
                        var randomY = UnityEngine.Random.Range(-Camera.main.orthographicSize + 3, Camera.main.orthographicSize - 2);
                        Instantiate(greenBalloonPrefab, new Vector3(transform.position.x, randomY, transform.position.z), Quaternion.identity);
                }
                else
                {
                        var randomX = UnityEngine.Random.Range(-Camera.main.orthographicSize + 3, Camera.main.orthographicSize - 2);
                        Instantiate(greenBalloonPrefab, new Vector3(randomX, transform.position.y, transform.position.z), Quaternion.identity);
                }
        }

        // Update is called once per frame
        void Update()
        {

        }
}
