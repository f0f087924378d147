/*
 * Moves an enemy toward the "Player"-tagged object in pulses and takes damage from a collider
 * named "Chainsaw". FixedUpdate adds extra gravity while the enemy is airborne. Once
 * OnCollisionStay has marked it grounded and the player is within 100 units, FixedUpdate adds
 * forward force and turning torque. When health drops below 1, Restart refills it and moves the
 * enemy to a random spot.
 */
using UnityEngine;

[System.Serializable]
public class ZombieScript : MonoBehaviour
{
    public float speed, anglerSpeed;

    public float gravity;

    public float health;

    private float speedWave;
    private float angleWave;
    private CharacterController character;

    private bool isKnockdown;
    private bool isGrounded;

    private bool isDead;

    private GameObject player;
    private float currentHealth;

    public ZombieScript()
    {
        speed = 2000;
        anglerSpeed = 2300;
        gravity = 100;
        health = 100;

        currentHealth = health;
    }

    public virtual void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    public virtual void Update()
    {
        if (currentHealth < 1)
            Dead();
    }

    public virtual void FixedUpdate()
    {
        if (isKnockdown)
            return;

        if (isGrounded == false)
            rigidbody.AddForce(Vector3.down * gravity);

        else
        {
            Vector3 lookPos = player.transform.position - transform.position;

            if (lookPos.magnitude > 100)
                return;

            // speedWave climbs one degree per step and wraps after 360, and |sin| repeats every
            // 180 steps, so the push swells from 0 to the full speed and back.
            speedWave++;

            if (speedWave > 360)
                speedWave = 0;

            float amountToMove = Mathf.Deg2Rad * speedWave;

            rigidbody.AddRelativeForce(Vector3.forward * Mathf.Abs(Mathf.Sin (amountToMove)) * speed);


            angleWave++;

            if (angleWave > 360)
                angleWave = 0;

            amountToMove = Mathf.Deg2Rad * angleWave;
            Vector3 forward = transform.forward;

            float wantedAngle = Mathf.Atan2(lookPos.x, lookPos.z) * Mathf.Rad2Deg;
            float currentAngle = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;

            // DeltaAngle gives current minus wanted in -180..180, so negating it turns the torque
            // toward the player, pulsed by |cos| of angleWave.
            var angle = Mathf.DeltaAngle(wantedAngle, currentAngle);

            rigidbody.AddRelativeTorque(Vector3.up * Mathf.Abs(Mathf.Cos(amountToMove)) * anglerSpeed * -angle);

            // This is cleared after each grounded step, so without a fresh OnCollisionStay the
            // next step applies gravity instead.
            isGrounded = false;
        }
    }


    public virtual void OnCollisionStay()
    {
        isGrounded = true;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        foreach (var contact in collision.contacts)
        {
            if (contact.otherCollider.name == "Chainsaw")
            {
                hitWithChainsaw(1);
                break;
            }
        }
    }

    public virtual void OnTriggerEnter (Collider other)
    {
        if (other.name == "Chainsaw")
        {
            hitWithChainsaw(player.rigidbody.velocity.magnitude); 
            Debug.Log (player.rigidbody.velocity.magnitude); 
        }
    }

    /// <summary>
    /// This runs on every physics step of contact, taking a third of the player's speed each step
    /// after the full speed taken on entry.
    /// </summary>
    public virtual void OnTriggerStay (Collider other)
    {
        if (other.name == "Chainsaw")
            hitWithChainsaw(player.rigidbody.velocity.magnitude / 3);
    }
    
    public virtual void hitWithChainsaw (float damage)
    {
        var factor = 0.3f;
        currentHealth -= damage;
        // Particle count grows with the square of damage: 1 damage emits 1 particle and 10 emits
        // 11. The position then jitters up to 0.15 on each axis.
        particleEmitter.Emit((int)(damage * damage / 10 + 1));
        rigidbody.MovePosition(rigidbody.position + new Vector3(Random.value * factor - factor / 2, 
                                                                        Random.value * factor - factor / 2, 
                                                                        Random.value * factor - factor / 2));

    }

    public virtual void Dead ()
    {
        Restart();
    }

    public virtual void Restart ()
    {
        currentHealth = health;
        transform.position = new Vector3(Random.value * 600 - 300, 3, Random.value * 600 - 300);
    }

}
