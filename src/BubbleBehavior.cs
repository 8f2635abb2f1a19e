/*
 * Moves a bubble at a steady velocity every frame and pops it when it meets the player, the top of
 * the screen or a spark-destroy object. Each pop also places a fresh spawner from
 * bubbleSpawnerToSpawn, so bubbles keep coming. A popped bubble shows the explosion sprite, stops
 * its animation and physics, and is destroyed once timetoDie runs out.
 */
using System;
using UnityEngine;

public class BubbleBehavior : MonoBehaviour
{
        public Sprite explosionSprite;
        private SpriteRenderer sr;
        public bool dead;
        public float vertSpeed;
        public float horSpeed;
        public float fauxWeaveTimer;
        public float fauxWeaveTimerOG;
        public float timetoDie;
        public GameObject bubbleSpawnerToSpawn;
        public float xPosToSpawnTheSpawner;
        // Start is called before the first frame update
        void Start()
        {
                // Gives each bubble a slightly different climb rate, up to 0.2 faster or slower
                // than the inspector value.
                var fauxWeaveSpeed = UnityEngine.Random.Range(-0.2f, 0.2f);
                vertSpeed = vertSpeed + fauxWeaveSpeed;
                // This is the bubble's own starting x. It is fixed here and does not follow the
                // later drift.
                xPosToSpawnTheSpawner = transform.position.x - UnityEngine.Random.Range(45f, 50f);
                sr = GetComponent<SpriteRenderer>();
        }

        // Update is called once per frame
        void Update()
        {

                if (dead)
                {
                        // The countdown only starts after a pop sets dead, and the movement below
                        // is not gated by it, so the popped sprite keeps drifting until destroyed.
                        timetoDie -= Time.deltaTime;
                        if (timetoDie <= 0)
                        {
                                Destroy(gameObject);
                        }
                }

                transform.position = new Vector3(transform.position.x + horSpeed * Time.deltaTime, transform.position.y + vertSpeed * Time.deltaTime, transform.position.z);
        }

        void OnCollisionEnter2D (Collision2D col)
        {
                // The dead check keeps one bubble from scoring twice; a player pop also freezes
                // the game through GameManager and, in balloon light mode, sets the player's light
                // range to 50.
                if (!dead && col.gameObject.tag == "Player")
                {
                        sr.sprite = explosionSprite;
                        SpawnBubbleSpawner();
                        GameManager.GM.freeze = true;
                        if (GameManager.GM.balloonLightMode)
                        {
                                col.gameObject.GetComponent<PlayerControl>().pointLight.range = 50;
                        }
                        GetComponent<Animator>().enabled = false;
                        GetComponent<Rigidbody2D>().simulated = false;
                        GameManager.GM.UpdateScore("bubble");
                        dead = true;
                }

                if (col.gameObject.tag == "TopOfScreen")
                {
                        sr.sprite = explosionSprite;
                        SpawnBubbleSpawner();
                        GetComponent<Animator>().enabled = false;
                        GetComponent<Rigidbody2D>().simulated = false;
                        dead = true;
                }

                // This branch has no dead check and destroys the bubble at once, with no explosion
                // sprite.
                if (col.gameObject.tag == "SparkDestroy")
                {
                        SpawnBubbleSpawner();
                        Destroy(gameObject);
                }
        }

        public void SpawnBubbleSpawner()
        {
                // The spawner goes at the x fixed in Start, 45 to 50 units left of the bubble's
                // starting x, and at a constant height of -4.7.
                Instantiate(bubbleSpawnerToSpawn, new Vector3(xPosToSpawnTheSpawner, -4.7f, transform.position.z), Quaternion.identity);
        }
}
