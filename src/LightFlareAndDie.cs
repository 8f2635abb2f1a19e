using UnityEngine;

public class LightFlareAndDie : MonoBehaviour
{
        private Light thisLight;
        public float speed;
        // Start is called before the first frame update
        void Start()
        {
                thisLight = GetComponent<Light>();
        }

        // Update is called once per frame
        void Update()
        {
                // Needs a GreenBalloonControl on this object or a parent. The light grows until
                // timeToDie falls to 0.25 seconds, then shrinks four times as fast.
                if (GetComponentInParent<GreenBalloonControl>().timeToDie > 0.25f)
                {
                        thisLight.range += Time.deltaTime * speed;
                }
                else
                {
                        thisLight.range -= (Time.deltaTime * speed)*4f;
                }
        }
}
