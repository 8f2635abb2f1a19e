/*
 * Handles sound and turning for a colossus. When the player enters its trigger zone it starts its
 * own music and pauses the game's ambient wind, and leaving reverses that. A flying colossus that
 * hits a turn-back marker reverses direction, and a player collision stops the music and plays a
 * pop and the game's death tune.
 */
using UnityEngine;

public class ColossusControl : MonoBehaviour
{
        public bool flying;
        public bool rotating;
        public bool caveDwelling;
        public bool maze;
        public AudioSource colossalTunes;
        public AudioClip deathTune;
        public AudioClip pop;
        // Start is called before the first frame update
        void Start()
        {
                // Replaces any inspector value with the AudioSource on this object, which the
                // handlers below rely on.
                colossalTunes = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnCollisionEnter2D (Collision2D col)
        {
                if (flying && col.gameObject.tag == "FlyingColossusTurnBack")
                {
                        // Reverses the horizontal movement held by GreenBalloonControl and mirrors
                        // the sprite by negating its y scale.
                        GetComponent<GreenBalloonControl>().movement.x *= -1;
                        transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);
                }

                if (col.gameObject.tag == "Player")
                {
                        colossalTunes.Pause();
                        AudioSource.PlayClipAtPoint(pop, transform.position);
                        GameManager.GM.deathTune.Play();
                }
        }

        void OnTriggerEnter2D (Collider2D col)
        {
                if (col.tag == "Player")
                {
                        // The isPlaying checks keep repeated entries or exits from toggling the
                        // wind twice.
                        if (!colossalTunes.isPlaying)
                        {
                                colossalTunes.Play();
                                GameManager.GM.ambientWind.Pause();
                        }
                }
        }

        void OnTriggerExit2D (Collider2D col)
        {
                if (col.tag == "Player")
                {
                        if (colossalTunes.isPlaying)
                        {
                                colossalTunes.Pause();
                                GameManager.GM.ambientWind.Play();
                        }
                }
        }
}
