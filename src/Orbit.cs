/*
 * While the first live touch is moving, turns the camera by that touch's pixel motion, Yaw from x
 * and Pitch from y, and puts it back on a sphere around Target at its current distance.
 */
using Prime31;
using UnityEngine;

public class Orbit : MonoBehaviour
{
    public Transform Target;
    // Degrees turned for each pixel the touch moves.
    public float Speed = .1f;

    private float Yaw;
    private float Pitch;

    private void Update()
    {
        if (TouchKitLite.instance.liveTouches.Count > 0)
        {
            TKLTouch touch = TouchKitLite.instance.liveTouches[0];
            if (touch.phase == TouchPhase.Moved)
            {
                Yaw += touch.deltaPosition.x * Speed;
                Pitch -= touch.deltaPosition.y * Speed;
                float distance = (transform.position - Target.position).magnitude;
                transform.rotation = Quaternion.Euler(Pitch, Yaw, 0);
                // Places the camera so Target lies straight ahead: with no turn and distance 10,
                // it ends at Target minus (0, 0, 10).
                transform.position = Target.position - transform.rotation * new Vector3(0, 0, distance);
            }
        }
    }
}
