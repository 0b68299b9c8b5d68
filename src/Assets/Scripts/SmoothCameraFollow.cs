/*
 * Each physics step moves the camera a fixed fraction (smoothSpeed) of the way toward the target
 * plus offset, then turns it to face the target.
 */
using UnityEngine;

public class SmoothCameraFollow : MonoBehaviour {

    public float smoothSpeed = 0.125f;
    public Transform target;
    public Vector3 offset;

    void FixedUpdate()
    {
        Vector3 desiredPosition = target.position + offset;
        Vector3 smoothedPosition = Vector3.Lerp(transform.position,desiredPosition,smoothSpeed);
        transform.position = smoothedPosition;

        transform.LookAt(target);
    }
}
