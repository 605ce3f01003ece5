/*
 * Each frame, moves the ninja transform vertically while the Up or Down arrow is held, changing
 * only its y.
 */
using UnityEngine;

public class NinjaScript : MonoBehaviour
{

    public Transform ninjaTransform;
    public float movementSpeed;

    private void Start()
    {
    }

    private void Update()
    {
        MoveOnArrowKeys();

    }

    void MoveOnArrowKeys()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // The step is applied once per frame: a movementSpeed of 0.1 at 60 frames per second
            // moves 6 units per second.
            ninjaTransform.position = new Vector3(ninjaTransform.position.x,ninjaTransform.position.y + movementSpeed,ninjaTransform.position.z);
            // Returning here gives Up priority, so holding both keys moves up only.
            return;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            ninjaTransform.position = new Vector3(ninjaTransform.position.x, ninjaTransform.position.y - movementSpeed, ninjaTransform.position.z);
            return;
        }
    }
}
