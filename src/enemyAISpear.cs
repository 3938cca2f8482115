/*
 * Drives the enemy's spear, which glides to random x positions along the top and sometimes thrusts
 * downward at the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class enemyAISpear : MonoBehaviour
{
	public float frontSpeed = 20;
	public float duration = 1f;
	private float t;
    private float trueDuration;
    private Vector3 initialPosition = new Vector3(-5.5f, 3f, 0);
	private float screenLimit = 8.64f;
	public int attackChance;
	/// <summary>
	/// Drawn from 1 to 10 for each glide and compared with attackChance.
	/// </summary>
	private int attackRoll;
	private countdown countdown;
	private Vector3 attackPosition;
	private winLose scene;

	public Sprite enemy;
	public Color32 bgdcolor;

    private void Start() 
    {
        transform.position = initialPosition;
		 scene = FindObjectOfType<winLose>();
        RandomPosition();
	countdown = FindObjectOfType<countdown>();
    }

    void Update()
    {   
	if(countdown.move == true)
	{
		 // The glide's length in seconds is duration times distance, so a 4-unit glide with
		 // duration 1 takes 4 seconds.
		 if(t/trueDuration < 1)
        {    
			transform.position = Vector3.Lerp(initialPosition, attackPosition, t/trueDuration);
			t += Time.deltaTime;
		}
		else
		{
			// attackRoll is 1 to 10, so attackChance 3 means a 30% attack chance per glide.
			if(attackRoll <= attackChance)
			{
				// Checked before moving, so the loss triggers on the frame after the spear passes
				// y -3.
				if(transform.position.y < -3)
				{
					FindObjectOfType<AudioManager>().Play("enemyHit"); 
					frontSpeed = -frontSpeed;
					scene.EndScren("lose", "YOU LOST", 1);
				}

				// The minus sign means a positive frontSpeed drives it down. The player's shield
				// flips it negative to send it back up.
				transform.position += new Vector3(0, -frontSpeed * Time.deltaTime);

				if(transform.position.y > 3.2)
				{
					// Back at the top, the sign is restored and a new glide begins from here.
					transform.position = new Vector3(transform.position.x, 3);
					frontSpeed = -frontSpeed;
					RandomPosition();
				}

			}
			else
			{
				RandomPosition();
			}
		}
	}       
    }

	private void RandomPosition()
	{
		// The current position becomes the lerp's starting point, so each glide continues from
		// where the last one ended.
		initialPosition = transform.position;
        	attackPosition = new Vector3(Random.Range(-screenLimit, screenLimit), transform.position.y);
        	trueDuration = duration * Vector2.Distance(initialPosition, attackPosition);
        	t = 0;
		attackRoll = Random.Range(1, 11);
	}

	public void OnTriggerEnter2D(Collider2D collision) {
        	if(collision.tag == "player")
        	{
            	FindObjectOfType<AudioManager>().Play("shieldHit");
            	frontSpeed = -frontSpeed;
        	}
    	}

}
