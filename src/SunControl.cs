using UnityEngine;

public class SunControl : MonoBehaviour 
{
	//animation for laughing
	private Animator sunLaughAnim;
	//this is the timer that determines how long the sun moves before moving to a new spot
	public float moveTimer, moveTimerOG;

	//speed at which the sun moves
	public float moveSpeed;

	//the sprite renderer for the sun -- might not be used
	private SpriteRenderer sr;
	
	//an array for the different suns [0] normal state [1] sun with money bags [2] stock tracking sun
	public Sprite[] sunSprites;

	//index for picking which point the sun will move to
	public int movementIndex, lastMovementIndex;

	//bool used to see if the sun is moving or not ie when you last entered the sun and reached a new point
	public bool moving;

	//control for the enlarge and shrink bools and it's movements.
	public bool enlarge, shrink;

	//this is the array of the sun's location from which the sun
	//could move to.
	public Vector3[] positionsToMoveTo;

	//the size the sun grows to and the size it returns to
	public Vector3 enlargeSize, normalSize;

	//gets the original position and performs a range which allows for the
	//sun to appear as if it's floating
	public Vector3 originalPos;
	public float rangeY;

	private AudioSource audioSource;

	// Use this for initialization
	void Start () 
	{
		sunLaughAnim = GetComponent<Animator>();
		sunLaughAnim.enabled = false;

		normalSize = transform.localScale;
		originalPos = transform.localPosition;

		audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{

        // The loop check makes this run once, so the looping laugh is not restarted every
        // frame.
        if(GameManager.GM.gameOver && !audioSource.loop)
        {
			sunLaughAnim.enabled = true;
			audioSource.loop = true;
			audioSource.Play();
		}

		//moving to a new location
		if(moving)
		{
			//just picked a new location, find out which one too move towards
			//and keep moving towards that location until a.) a different location
			//is picked or b.) you enter a new zone
			switch(movementIndex)
			{
			case 0:

				//actually having the sun move towards the new set place
				transform.localPosition = Vector3.Lerp(transform.localPosition,
				                                       positionsToMoveTo[0],
				                                       Time.deltaTime * moveSpeed);


				//stops the movement once the place is reached
				if(transform.localPosition == positionsToMoveTo[0])
				{
					moving = false;
					// Later bobbing is centred on the reached point, so the sun floats there
					// instead of snapping back.
					originalPos = positionsToMoveTo[0];
				}
				break;
			case 1:

				//actually having the sun move towards the new set place
				transform.localPosition = Vector3.Lerp(transform.localPosition,
				                                       positionsToMoveTo[1],
				                                       Time.deltaTime * moveSpeed);

				
				//stops the movement once the place is reached
				if(transform.localPosition == positionsToMoveTo[1])
				{
					moving = false;
					originalPos = positionsToMoveTo[1];
				}
				break;
			case 2:

				//actually having the sun move towards the new set place
				transform.localPosition = Vector3.Lerp(transform.localPosition,
				                                       positionsToMoveTo[2],
				                                       Time.deltaTime * moveSpeed);

				
				//stops the movement once the place is reached
				if(transform.localPosition == positionsToMoveTo[2])
				{
					moving = false;
					originalPos = positionsToMoveTo[2];
				}
				break;
			// Index 3 is not a position: it toggles the scale between normalSize and enlargeSize
			// once.
			case 3:
				// If the scale matches neither size, both flags stay false and moving never
				// clears.
				if(transform.localScale == enlargeSize)
				{
					//shrink
					shrink = true;
				}
				else if(transform.localScale == normalSize)
				{
					//enlarge
					enlarge = true;
				}

				if(shrink)
				{
					transform.localScale = Vector3.Lerp(transform.localScale, 
					                                            normalSize,
					                                            moveSpeed * Time.deltaTime);

					if(transform.localScale == normalSize)
					{
						shrink = false;
						moving = false;
					}
				}
				if(enlarge)
				{
					transform.localScale = Vector3.Lerp(transform.localScale, 
					                                    enlargeSize,
					                                    moveSpeed * Time.deltaTime);

					if(transform.localScale == enlargeSize)
					{
						enlarge = false;
						moving = false;
					}
				}
				break;
			}
		}
		//sun is motionless for this time, so it's going to move up and down and then pick a new location
		else
		{
			MoveUpAndDown();

			moveTimer -= Time.deltaTime;
			// The laugh starts in the last two seconds before the sun picks a new spot.
			if(moveTimer < 2 && !sunLaughAnim.enabled)
			{
				sunLaughAnim.enabled = true;
				audioSource.Play();
			}
			if(moveTimer <= 0)
			{
				//when starting the game, to start at the money sun.
				if(lastMovementIndex == -1)
				{
					// A lastMovementIndex of -1 marks the first pick, which is forced to 0 and
					// skips the random loop.
					movementIndex = 0;
				}

				// Rerolls until the index differs from the last one, so the sun never picks the
				// same case twice in a row.
				while(movementIndex == lastMovementIndex)
				{
					// The upper bound is exclusive, so indices run 0 to Length; Length selects the
					// scale case, e.g. 3 with three positions.
					movementIndex = Random.Range(0, positionsToMoveTo.Length + 1);
				}
				
				moveTimer = moveTimerOG;

				lastMovementIndex = movementIndex;
				sunLaughAnim.enabled = GameManager.GM.gameOver;
				moving = true;
			}

		}
	}

	//makes the sun move up and down just like everyone else
	public void MoveUpAndDown()
	{
		Vector3 pos = Vector3.zero;
		
		//offsets the original position of the sun to essentially make it move up and down.
		pos.y = Mathf.Sin (Time.time * moveSpeed) * rangeY;
		// The y offset swings between -rangeY and +rangeY around originalPos.
		transform.localPosition = originalPos + pos; //the original position offset by the increments given in the previous line
	}
}
