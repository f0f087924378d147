/*
 * Steers an object away from obstacles with two angled rays and pushes it forward with a constant
 * force along its own facing direction each physics step.
 */
using UnityEngine;

[System.Serializable]
public class EnemyChari : MonoBehaviour
{

    public EnemyChari()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {

    }

    public virtual void FixedUpdate()
    {
        rot = Vector3.zero;
        fwd = transform.TransformDirection(new Vector3(.3f, 0, 1));

        if (Physics.Raycast(transform.position, fwd, 104))
            rot = new Vector3(0, -1, 0);

        fwd = transform.TransformDirection(new Vector3(-.3f, 0, 1));

        // When both rays hit, this later result overwrites the first, so the object turns right by
        // one degree per step.
        if (Physics.Raycast(transform.position, fwd, 104))
                rot = new Vector3(0, 1, 0);


        transform.Rotate(rot);



        moveDirection = new Vector3(0, 0, 30);


        moveDirection = transform.TransformDirection(moveDirection);

        rigidbody.AddForce(moveDirection);
    }

    private Vector3 moveDirection;

    private Vector3 fwd;
    private Vector3 rot;

}
