/*
 * Drives the main camera. In the normal mode it centres on the player at start and then scrolls
 * right at scrollSpeed unless frozen; in shark attack mode it scrolls upward instead. While paused
 * it jumps to the PauseCanvas, and SOTCMode adds a follow that eases toward the player once they
 * leave a window of windowDist.
 */
using UnityEngine;


public class CameraScript : MonoBehaviour
{
        public GameObject player;
        private Vector2 playerPos2D;
        private Vector2 camPos2D;
        public float camSpeed;
        public float windowDist;
        public float scrollSpeed;
        public bool freezeGO;
        public bool SOTCMode;

        // Start is called before the first frame update
        void Start()
        {
                player = GameObject.Find("Player");
                if (!GameManager.GM.sharkAttackMode)
                {
                        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z);
                }
        }

        // Update is called once per frame
        void Update()
        {
                // Both scroll branches below reuse this start-of-frame x, or the eased x from the
                // follow, not any x written by PausePos in the same frame.
                camPos2D = new Vector2(transform.position.x, transform.position.y);
                playerPos2D = new Vector2(player.transform.position.x, player.transform.position.y);

                if (SOTCMode && Vector2.Distance(camPos2D, playerPos2D) > windowDist)
                {
                        // Each frame covers a fraction camSpeed * deltaTime of the gap; with
                        // camSpeed 5 at 50 fps that is 10 percent.
                        camPos2D = Vector2.Lerp(camPos2D, playerPos2D, camSpeed * Time.deltaTime);
                        transform.position = new Vector3(camPos2D.x, camPos2D.y, transform.position.z);
                }

                if (GameManager.GM.paused)
                {
                        PausePos();
                }

                if (!GameManager.GM.freeze && !freezeGO && !GameManager.GM.sharkAttackMode)
                {
                        // At scrollSpeed 2 and 50 fps the camera moves 0.04 units right per frame.
                        transform.position = new Vector3(camPos2D.x + scrollSpeed * Time.deltaTime, transform.position.y, transform.position.z);
                }

                if (GameManager.GM.sharkAttackMode && !GameManager.GM.paused)
                {
                        transform.position = new Vector3(camPos2D.x, transform.position.y + scrollSpeed * Time.deltaTime, transform.position.z);
                }
        }

        private void PausePos()
        {
                var pauseCanvasPos = GameObject.Find("PauseCanvas").GetComponent<Transform>();
                transform.position = new Vector3(pauseCanvasPos.position.x, pauseCanvasPos.position.y, transform.position.z);
        }
}
