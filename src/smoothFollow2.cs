/*
 * Moves the follower each frame toward a point in the target's local space, height up and distance
 * behind or ahead. It then turns toward the target, either gradually or at once.
 */
using UnityEngine;

public class smoothFollow2 : MonoBehaviour {

    public Transform target;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;

    void Update()
    {
        Vector3 wantedPosition;
        if (followBehind)
            wantedPosition = target.TransformPoint(0, height, -distance);
        else
            wantedPosition = target.TransformPoint(0, height, distance);
        // The Lerp factor deltaTime * damping closes a fraction of the gap each frame. At 60 fps
        // with damping 5 it is about 0.083, so roughly 8% of the remaining distance.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {
            Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else transform.LookAt(target, target.up);
    }

}
