/*
 * Drives a player bicycle made of wheel colliders and poses its visual model to match. Update
 * records key presses, and FixedUpdate turns them into decaying rear-wheel torque, sets a
 * speed-dependent front steer angle, adds extra downward force and then calls Animate. Animate
 * reads that steer angle and the front wheel's rpm back from the collider. Start sets the center
 * of mass and suspension before these steps.
 */
using UnityEngine;

[System.Serializable]
public class ChariScript : MonoBehaviour
{
    public float accel, brake, gravity;
    public float steeringAccel;
    public float steeringMax, steeringMin;
    public float maxVelocity;
    private float steeringDR;
    private bool accelPressed;
    public ChariScript()
    {
        accel = 1500;
        brake = 2000;
        gravity = 3000;
        steeringAccel = 20;
        steeringMax = 40;
        steeringMin = 10;
        maxVelocity = 100;
    }

    public virtual void Start()
    {
        // The child's local position is already in the bike's local space, which is what
        // centerOfMass expects, and a missing "CenterOfMass" child makes this line throw.
        rigidbody.centerOfMass = transform.Find("CenterOfMass").localPosition;

        SetSuspension();

        steeringDR = maxVelocity * maxVelocity / steeringMax;
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown("r")) Reset();
        if (Input.GetKeyDown("w")) accelPressed = true;
    }

    public virtual void FixedUpdate () 
    {
        // Each physics step both rear-wheel torques shrink to two thirds, so one press of accel
        // 1500 gives 1500, 1000, about 667, about 444 on later steps.
        transform.Find("RearWheelCollider").GetComponent<WheelCollider>().motorTorque =
        transform.Find("RearWheelCollider").GetComponent<WheelCollider>().motorTorque / 1.5f;

        transform.Find("RearWheelCollider").GetComponent<WheelCollider>().brakeTorque =
        transform.Find("RearWheelCollider").GetComponent<WheelCollider>().brakeTorque / 1.5f;



        float forwardVelocity = transform.InverseTransformDirection(rigidbody.velocity).z;


        // GetKeyDown is true only in the frame the key goes down, so Update keeps each press of "w"
        // for the next physics step, which restarts the decaying torque, and only while under
        // maxVelocity.
        if (accelPressed && forwardVelocity < maxVelocity)
        {
            transform.Find("RearWheelCollider").GetComponent<WheelCollider>().motorTorque = accel;
        }
        accelPressed = false;

        // Braking is read with GetKey, so holding "s" restores the full brake torque every step,
        // and it decays only after release.
        if (Input.GetKey ("s"))
        {
            transform.Find("RearWheelCollider").GetComponent<WheelCollider>().brakeTorque = brake;
        }

        // Steering narrows linearly with speed, reaching zero at half of maxVelocity: with the
        // defaults, 0 gives 40 degrees, 25 gives 20, and 50 or more gives 0, which is raised to
        // steeringMin 10. Rolling backward gives more than steeringMax.
        float steerAngle = steeringMax - forwardVelocity / (maxVelocity / 2) * steeringMax;
        
        if (steerAngle < steeringMin)
            steerAngle = steeringMin;

        float hDelta = Input.GetAxis ("Horizontal") * steerAngle;
        transform.Find("FrontWheelCollider").GetComponent<WheelCollider>().steerAngle = hDelta;


        rigidbody.AddForce(Vector3.down * gravity);

        Animate();
    }

    public virtual void Animate()
    {
        Transform superbicycle = transform.Find("Chari").Find("superbicycle");
        float steerAngle = transform.Find("FrontWheelCollider").GetComponent<WheelCollider>().steerAngle;


        superbicycle.Find("FrontWheel").localEulerAngles = 
                (new Vector3 (0, steerAngle, 0));
        superbicycle.Find("handle").localEulerAngles = 
                (new Vector3 (270, steerAngle, 0));

        // The body leans into the turn by half the steer angle, on top of a fixed 180-degree yaw.
        superbicycle.localEulerAngles = (new Vector3 (0, 180, -steerAngle / 2));


        float rpm = transform.Find("FrontWheelCollider").GetComponent<WheelCollider>().rpm;

        // Both visual wheels spin by the front collider's rpm, read as degrees per physics step.
        superbicycle.Find("FrontWheel").Rotate(rpm, 0, 0);
        superbicycle.Find("RearWheel").Rotate(rpm, 0, 0);
    }


    public virtual void TiltControll ()
    {
        // Clears only the roll and keeps heading and pitch, turning the rigidbody through
        // MoveRotation.
        Vector3 eulerAngles = rigidbody.rotation.eulerAngles;
        eulerAngles.z = 0;
        
        rigidbody.MoveRotation(Quaternion.Euler (eulerAngles));

    }

    public virtual void SetSuspension ()
    {
        float distance = 0.1f;
        int spring = 100;
        int damper = 100;
        int targetPosition = 1;


        WheelCollider wheelCollider = transform.Find("FrontWheelCollider").GetComponent<WheelCollider>();
        wheelCollider.suspensionDistance = distance;
        // JointSpring is a struct, so it is copied, edited and assigned back, since editing the
        // copy alone changes nothing; all four wheel colliders get the same settings.
        JointSpring suspensionSpring = wheelCollider.suspensionSpring;
        suspensionSpring.spring = spring;
        suspensionSpring.damper = damper;
        suspensionSpring.targetPosition = targetPosition;
        wheelCollider.suspensionSpring = suspensionSpring;

        
        wheelCollider = transform.Find("RearWheelCollider").GetComponent<WheelCollider>();
        wheelCollider.suspensionDistance = distance;
        suspensionSpring = wheelCollider.suspensionSpring;
        suspensionSpring.spring = spring;
        suspensionSpring.damper = damper;
        suspensionSpring.targetPosition = targetPosition;
        wheelCollider.suspensionSpring = suspensionSpring;



        wheelCollider = transform.Find("RearTrainingWheelColliderR").GetComponent<WheelCollider>();
        wheelCollider.suspensionDistance = distance;
        suspensionSpring = wheelCollider.suspensionSpring;
        suspensionSpring.spring = spring;
        suspensionSpring.damper = damper;
        suspensionSpring.targetPosition = targetPosition;
        wheelCollider.suspensionSpring = suspensionSpring;

        wheelCollider = transform.Find("RearTrainingWheelColliderL").GetComponent<WheelCollider>();
        wheelCollider.suspensionDistance = distance;
        suspensionSpring = wheelCollider.suspensionSpring;
        suspensionSpring.spring = spring;
        suspensionSpring.damper = damper;
        suspensionSpring.targetPosition = targetPosition;
        wheelCollider.suspensionSpring = suspensionSpring;
    }

    public virtual void Reset()
    {
        // The heading (the yaw angle) is kept while roll and pitch are cleared.
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        // Lifting the bike 10 units after zeroing its motion lets it fall back upright onto its
        // wheels.
        float yPos = transform.position.y + 10;

        transform.position = new Vector3(transform.position.x, yPos, transform.position.z);
    }
}
