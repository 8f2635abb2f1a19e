/*
 * Blinks an object on and off by toggling its sprite and box collider together every existForOG
 * seconds, so it can only be hit while visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExistenceBlink : MonoBehaviour
{
        /// <summary>
        /// Starting at 0 makes the first toggle happen on the first frame; with existForOG 1, a
        /// visible object hides at once, then shows again a second later.
        /// </summary>
        public float existFor = 0f;
        public float existForOG;
        private SpriteRenderer sr;
        private BoxCollider2D bc;
        // Start is called before the first frame update
        void Start()
        {
                sr = GetComponent<SpriteRenderer>();
                bc = GetComponent<BoxCollider2D>();
        }

        // Update is called once per frame
        void Update()
        {
                existFor -= Time.deltaTime;
                if (existFor <= 0)
                {
                        if (sr.enabled)
                        {
                                sr.enabled = false;
                                bc.enabled = false;
                        }
                        else
                        {
                                sr.enabled = true;
                                bc.enabled = true;
                        }
                        existFor = existForOG;
                }
        }
}
