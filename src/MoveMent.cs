/*
 * Each frame, moves the camera so it follows the player's x, clamped between LMax and RMax, at the
 * fixed height CameraY. Unless the static freezing flag is set, it turns the horizontal and
 * vertical axes into the player's velocity. While freezing is set, velocity is zeroed. freezing,
 * CameraY and RMax are static, so the dialogue scripts can stop the player and move the camera
 * bounds.
 */
using UnityEngine;

public class MoveMent : MonoBehaviour
{
    /// <summary>
    /// Shared by every dialogue trigger. Whichever script sets it has to clear it again, or the
    /// player stays frozen.
    /// </summary>
    public static bool freezing = false;
    public static float CameraY = -86.0f;
    public static float RMax = 45.0f;
    public GameObject cmr;
    private Rigidbody2D Rigid;
    public float LMax = -32.0f;
    public float playerMovSpe = 20.0f;
    // Use this for initialization
    void Start()
    {
        Rigid = GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    void Update()
    {
        Camera_move();
        if (freezing == false)
        {
            Player_move();
        }
        else
        {
            Rigid.velocity = new Vector3(0, 0, 0);
        }
    }
    void Player_move()
    {
        float x = Input.GetAxis("Horizontal") * playerMovSpe;
        float y = Input.GetAxis("Vertical") * playerMovSpe;

        Rigid.velocity = new Vector2(x, y);
    }

    void Camera_move()
    {
        // Example: with the player at x 50 and RMax 45, the camera sits at x 45.
        cmr.transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, LMax, RMax), CameraY, -14.8f);

    }
}
