/*
 * Moves the enemy's shield sideways along the top of the screen, steering toward the player's
 * spear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class enemyAIShield : MonoBehaviour
{	

	public float sideSpeed = 20f;
	private Vector3 initialPosition = new Vector3(6.5f, 4.502f, 0);
	private Vector3 screenLimitLeft = new Vector3(-7.5f, 4.5f, 0);
	private Vector3 screenLimitRight = new Vector3(7.4f, 4.5f, 0);
	public GameObject player;
	private bool right;
	public float checkSpeed;
	private countdown countdown;
	

	private void Start() 
	{
		transform.position = initialPosition;

        	// The tracking loop starts before the countdown ends, so the direction is already
        	// chosen when movement begins.
        	StartCoroutine(CheckPlayer());

        	countdown = FindObjectOfType<countdown>();
	}

    void Update()
    {	
	if(countdown.move == true)
	{

		if(transform.position.x < screenLimitLeft.x)
			{
				transform.position = screenLimitLeft;
			}
			else if(transform.position.x > 7.41)
			{
				transform.position = screenLimitRight;
			}
			else
			{
				if(right)
        			{
					transform.position += new Vector3(sideSpeed * Time.deltaTime, 0);
        			}
				else
				{
					transform.position += new Vector3(-sideSpeed * Time.deltaTime, 0);
				}
			}
	}
    }

    /// <summary>
    /// Sets the direction toward the spear's x, with a 0.1 dead zone where the previous direction
    /// is kept. It then waits a random time and starts itself again.
    /// </summary>
    public IEnumerator CheckPlayer()
    {
        if(transform.position.x < (player.transform.position.x - 0.1))
        {
            right = true;
        }
        else if(transform.position.x > (player.transform.position.x + 0.1))
        {
            right = false;
        }

        // With checkSpeed 0.6 the wait is between 0.4 and 1.2 seconds, so a larger checkSpeed
        // means slower reactions.
        yield return new WaitForSeconds(Random.Range(checkSpeed/1.5f, checkSpeed*2));

        StartCoroutine(CheckPlayer());
    }
}
