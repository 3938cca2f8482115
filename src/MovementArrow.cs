/*
 * Drives the player's spear. While the countdown allows movement, it steers sideways with the
 * arrow keys, launches upward on Up Arrow, and bounces back down when it meets the enemy.
 */
using UnityEngine;

public class MovementArrow : MonoBehaviour
{
    /// <summary>
    /// True from launch until the spear returns to its start height; sideways steering is disabled
    /// meanwhile.
    /// </summary>
    private bool moveUp = false;
    public float frontSpeed = 20f;
    public float sideSpeed = 20f;
    private Vector3 initialPosition = new Vector3(6.5f, -3f, 0);
    private float screenLimit = 8.64f;
    private countdown countdown;
    /// <summary>
    /// Time accumulated while movement is allowed; winLose reads it when a round ends.
    /// </summary>
    public float timePassed;
    private winLose scene;
    public Sprite player;
    public Color32 bgdcolor;

    private void Start() 
    {
        scene = FindObjectOfType<winLose>();
        transform.position = initialPosition;
        countdown = FindObjectOfType<countdown>();
    }
    void Update()
    {
        if(countdown.move == true)
        {
            timePassed += Time.deltaTime; 

            if(!moveUp)
            {
                if(Input.GetKey(KeyCode.RightArrow))
                {
                    transform.position += new Vector3(sideSpeed * Time.deltaTime, 0);
                }
                if(Input.GetKey(KeyCode.LeftArrow))
                {
                    transform.position += new Vector3(-sideSpeed * Time.deltaTime, 0);
                }
            }
            else
            {
                // Passing y 3.2 counts as a win: winLose records the result and loads the result
                // scene.
                if(transform.position.y > 3.2)
                {
                    FindObjectOfType<AudioManager>().Play("enemyHit"); 
                    // The sign of frontSpeed sets the direction of travel. With 20 the spear
                    // climbs. A flip to -20, here or from a shield hit, sends it down, and
                    // reaching y -3 flips it back to 20 for the next launch.
                    frontSpeed = -frontSpeed;
                    scene.EndScren("win", "YOU WON", 0);
                }
                
                transform.position += new Vector3(0, frontSpeed * Time.deltaTime);

                if(transform.position.y < -3)
                {
                    transform.position = new Vector3(transform.position.x, -3);
                    frontSpeed = -frontSpeed;
                    moveUp = false;
                }

            }

            // Checked after the movement step, so the climb begins on the following frame.
            if(Input.GetKeyDown(KeyCode.UpArrow))
            {
                moveUp = true;
            }
            
            // Only x is clamped, to ±8.64; y is left as is.
            if(transform.position.x < -screenLimit)
            {
                transform.position = new Vector3(-screenLimit, transform.position.y);
            }
            else if(transform.position.x > screenLimit)
            {
                transform.position = new Vector3(screenLimit, transform.position.y);
            }
        }
        
    }

    /// <summary>
    /// Touching the enemy's shield reverses the spear so it falls back to its start height.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "enemy")
        {
            FindObjectOfType<AudioManager>().Play("shieldHit");
            frontSpeed = -frontSpeed;
        }
    }
}
