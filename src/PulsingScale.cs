using UnityEngine;

public class PulsingScale : MonoBehaviour
{
        public float objectScale = 0f;
        public float maxScaleInc;
        public float speed;
        private float initialScale;
        // Start is called before the first frame update
        void Start()
        {
                initialScale = transform.localScale.x;
        }

        // Update is called once per frame
        void Update()
        {
                // The pulse only runs while the sprite is shown, so a hidden object keeps its last
                // scale.
                if (GetComponent<SpriteRenderer>().enabled)
                {
                    // PingPong gives a value between 0 and maxScaleInc from global Time.time. For
                    // example, an initial scale of 1 and a maxScaleInc of 0.5 pulse between 1 and
                    // 1.5.
                    objectScale = Mathf.PingPong(Time.time*speed, maxScaleInc);
                    transform.localScale = new Vector3(initialScale+objectScale, initialScale+objectScale, initialScale+objectScale);
                }
        }
}
