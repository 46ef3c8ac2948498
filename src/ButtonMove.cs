/*
 * Bobs the object up and down on a timer: each time Time.time passes nextMove, Update moves the
 * transform one unit in the direction held by upOrdown, flips that flag, and sets the next step
 * frequency seconds later.
 */
using UnityEngine;

public class ButtonMove : MonoBehaviour
{
    public float nextMove = 1f;
    public float frequency = 0.1f;
    public float distance = 4f;
    public bool upOrdown = true;
    void Update()
    {
        // With the defaults, the first step comes after one second of play and then one every 0.1
        // seconds, so the object alternates between its start height and one unit above.
        if (Time.time > nextMove)
        {
            Move();
            ScheduleNextMove();
        }
    }
    void Move()
    {
            if (upOrdown == true)
            {
                transform.position += Vector3.up;
                upOrdown = false;
            }
            else
            {
                transform.position += Vector3.down;
                upOrdown = true;
            }
        }
    void ScheduleNextMove()
    {
        nextMove = Time.time + frequency;
    }
}
