/*
 * Turns the assigned camera from accumulated mouse movement, with yaw around up and pitch around
 * left. The turn is applied on top of the local rotation cam had when Start ran, so cam must be
 * set before then.
 */
using UnityEngine;

[System.Serializable]
public class MouseLook : MonoBehaviour
{

    public Camera cam;

    public float sensiX, sensiY;
    public float minX, maxX, minY, maxY;
    private float rotationX = 0F, rotationY = 0F;

    Quaternion originalRotation;


    public MouseLook()
    {
        sensiX = 5f;
        sensiY = 5f;
        minX = -360;
        maxX = 360;
        minY = -60;
        maxY = 60;
    }

    public virtual void Start()
    {
        originalRotation = cam.transform.localRotation;
    }

    public virtual void Update()
    {
        // The camera only turns while the game is played, with the cursor locked.
        if (!Screen.lockCursor)
            return;

        rotationX += Input.GetAxis("Mouse X") * sensiX;
        rotationY += Input.GetAxis("Mouse Y") * sensiY;

        rotationX = ClampAngle (rotationX, minX, maxX);
        rotationY = ClampAngle (rotationY, minY, maxY);

        Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
        Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);

        cam.transform.localRotation = originalRotation * xQuaternion * yQuaternion;


    }



    /// <summary>
    /// Wraps one full turn before clamping, so with the default ±360 yaw limits 370 becomes 10 and
    /// the camera can keep turning, while pitch stays within ±60.
    /// </summary>
    public virtual float ClampAngle (float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp (angle, min, max);
    }

}
