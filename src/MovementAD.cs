/*
 * Moves the player's shield sideways with A and D, only after the countdown has set its move flag.
 */
using UnityEngine;

public class MovementAD : MonoBehaviour
{   
    public float sideSpeed = 20f;
    private Vector3 screenLimitLeft = new Vector3(-7.5f, -4.5f, 0);
    private Vector3 screenLimitRight = new Vector3(7.4f, -4.5f, 0);
    private Vector3 initialPosition = new Vector3(-5.5f, -4.502f, 0);
    private countdown countdown;
    
    private void Start() 
    {
        transform.position = initialPosition;
        // Looks up the countdown once; Update reads its flag every frame.
        countdown = FindObjectOfType<countdown>();
    }
    void Update()
    {
        if(countdown.move == true)
        {
            // D is checked first, so holding both keys moves right.
            if(Input.GetKey(KeyCode.D))
            {
                transform.position += new Vector3(sideSpeed * Time.deltaTime, 0);
            }
            else if(Input.GetKey(KeyCode.A))
            {
                transform.position += new Vector3(-sideSpeed * Time.deltaTime, 0);
            }

            // Clamping assigns the whole limit vector, so the vertical position is also snapped to
            // -4.5 at either edge.
            if(transform.position.x < screenLimitLeft.x)
            {
                transform.position = screenLimitLeft;
            }
            else if(transform.position.x > 7.41)
            {
                transform.position = screenLimitRight;
            }
        }
    }
}
