/*
 * Drives a Scene the way the host does, one Frame line at a time, and checks what the scripts left
 * in the wheels, bodies, transforms, cursor and GUI output. Each test builds its own Scene, whose
 * constructor clears the shared scene list, input and cursor lock first. A few steps call a script
 * method or set input directly to reach a case a line cannot express, such as an Update with no
 * physics step or a collision with a chosen collider. Rotations are compared by dot product and
 * vectors by distance, so rounding and a quaternion's sign do not fail a test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's input, screen and GUI are static, as Unity's are: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// q and -q are the same rotation, so the absolute dot product is used; for unit quaternions it
    /// tops 0.99999 only when they differ by less than about half a degree.
    /// </summary>
    static void Same(Quaternion expected, Quaternion actual) =>
        Assert.True(Math.Abs(expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w) > 0.99999f);

    static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True((expected - actual).magnitude <= within, $"{actual.x} {actual.y} {actual.z}");

    [Fact]
    public void PedalBrakeAndSteer()
    {
        Scene s = new Scene();
        // Update keeps the press for the next physics step.
        s.Frame("w");
        s.Frame("w");
        Assert.Equal(1500, s.rear.motorTorque);
        Near(new Vector3(0, -3000, 0), s.chari.rigidbody.force);
        // Each further frame with w held divides the torque by 1.5: 1500, 1000, 666.67.
        s.Frame("w");
        Assert.Equal(1000, s.rear.motorTorque, 2);
        s.Frame("w");
        Assert.Equal(666.67, s.rear.motorTorque, 2);
        // By the end of these three lines the torque has been divided by 1.5 three more times,
        // 666.67 / 3.375 ≈ 197.53, and holding s has set a brake torque.
        s.Frame("speed=100");
        s.Frame("w,s");
        s.Frame("s");
        Assert.Equal(666.67 / 1.5 / 1.5 / 1.5, s.rear.motorTorque, 2);
        Assert.Equal(2000, s.rear.brakeTorque);
        // A press in a frame with no physics step is not missed.
        s.Frame("speed=0");
        // An Update without FixedUpdate is a frame that Frame cannot produce; w is new here, so
        // GetKeyDown is true only in this call, and in the Frame that follows w is already held,
        // so the 1500 below must come from this press.
        Input.SetFrame(new[] { "w" }, new Dictionary<string, float>());
        s.chari.Update();
        s.Frame("w");
        Assert.Equal(1500, s.rear.motorTorque);
        s.Frame("Horizontal=1,speed=25");
        Assert.Equal(20, s.front.steerAngle, 2);
        s.Frame("Horizontal=1,speed=100");
        Assert.Equal(10, s.front.steerAngle, 2);
    }

    [Fact]
    public void StartSetsUpTheBike()
    {
        Scene s = new Scene();
        Near(s.centerOfMass.localPosition, s.chari.rigidbody.centerOfMass);
        foreach (WheelCollider wheel in new[] { s.front, s.rear, s.trainingR, s.trainingL })
        {
            Assert.Equal(0.1f, wheel.suspensionDistance);
            Assert.Equal(new JointSpring { spring = 100, damper = 100, targetPosition = 1 }, wheel.suspensionSpring);
        }
    }

    [Fact]
    public void AnimatesTheModel()
    {
        Scene s = new Scene();
        s.Frame("Horizontal=1,speed=25,rpm=30");
        s.Frame("Horizontal=1,speed=25,rpm=30");
        Same(Quaternion.Euler(0, 20, 0) * Quaternion.Euler(30, 0, 0), s.frontWheel.localRotation);
        Same(Quaternion.Euler(60, 0, 0), s.rearWheel.localRotation);
        Same(Quaternion.Euler(270, 20, 0), s.handle.localRotation);
        Same(Quaternion.Euler(0, 180, -10), s.model.localRotation);
    }

    [Fact]
    public void ResetStandsTheBikeUp()
    {
        Scene s = new Scene();
        // Pressing r keeps only the 50 degree heading of this tilted rotation, stops the body and
        // lifts it to height 10.
        s.chari.transform.rotation = Quaternion.Euler(30, 50, 20);
        s.Frame("speed=20");
        s.Frame("r");
        Near(new Vector3(0, 50, 0), s.chari.transform.rotation.eulerAngles);
        Near(Vector3.zero, s.chari.rigidbody.velocity);
        Near(new Vector3(0, 10, 0), s.chari.transform.position);
    }

    [Fact]
    public void TiltControlClearsRoll()
    {
        Scene s = new Scene();
        s.chari.transform.rotation = Quaternion.Euler(20, 50, 30);
        s.chari.TiltControll();
        Same(Quaternion.Euler(20, 50, 0), s.chari.transform.rotation);
    }

    /// <summary>
    /// Each case places one sphere; the enemy makes one frame's turn, in degrees about y, and is
    /// then pushed along its new forward.
    /// </summary>
    [Theory]
    [InlineData(215, 50, 5, -1)]   // right ray: turns left
    [InlineData(185, 50, 5, 1)]    // left ray: turns right
    [InlineData(200, 50, 20, 1)]   // both: left wins
    [InlineData(300, 50, 5, 0)]    // none: straight
    [InlineData(233, 112, 5, 0)]   // on the right ray beyond 104: not seen
    public void EnemyTurnsFromObstacles(float x, float z, float radius, float turn)
    {
        Scene s = new Scene();
        s.obstacle.transform.position = new Vector3(x, 0, z);
        s.obstacle.radius = radius;
        s.Frame("");
        Same(Quaternion.Euler(0, turn, 0), s.enemy.transform.rotation);
        // The push is 30 along the heading after the turn; if the turn came after the push, the
        // push would be off by about 30 × sin(1°) ≈ 0.52, past the 0.01 allowed.
        Near(s.enemy.transform.forward * 30, s.enemy.rigidbody.force);
    }

    [Fact]
    public void MinimapShowsThePlayer()
    {
        Scene s = new Scene();
        s.chari.transform.position = new Vector3(300, 0, -150);
        // AppendLine uses the platform's newline, so carriage returns are dropped before matching
        // the box, the 90 by 90 map and the 3 by 3 player dot in order.
        string frame = s.Frame("");
        Assert.Contains("GUI Box 0 0 110 130 Unknown City\nGUI DrawTexture 10 30 90 90\nGUI DrawTexture 55 97.5 3 3\n", frame.Replace("\r", ""));
    }

    [Fact]
    public void ClickLocksTheCursorAndEscapeUnlocks()
    {
        // Debug.Log writes to Console here, so redirecting it before the scene is built captures
        // the lock and unlock messages.
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Scene s = new Scene();
        Assert.Contains("Click to play.", s.Frame(""));
        Assert.True(s.cursor.guiTexture.enabled);
        Assert.DoesNotContain("Click to play.", s.Frame("click"));
        Assert.True(Screen.lockCursor);
        Assert.False(s.cursor.guiTexture.enabled);
        Assert.Equal("Locking cursor", log.ToString().Trim());
        s.Frame("escape");
        Assert.False(Screen.lockCursor);
        Assert.True(s.cursor.guiTexture.enabled);
        Assert.EndsWith("Unlocking cursor", log.ToString().Trim());
    }

    [Fact]
    public void MouseLooksWhilePlaying()
    {
        Scene s = new Scene();
        Quaternion start = s.camera.transform.localRotation;
        s.Frame("Mouse X=2");
        // Until a click locks the cursor, mouse movement leaves the camera as it was.
        Same(start, s.camera.transform.localRotation);
        s.Frame("click,Mouse X=2,Mouse Y=-1");
        // Five degrees per unit: Mouse X=2 turns 10 about up, Mouse Y=-1 turns -5 about left.
        Same(start * Quaternion.AngleAxis(10, Vector3.up) * Quaternion.AngleAxis(-5, Vector3.left), s.camera.transform.localRotation);
        s.Frame("Mouse Y=20");
        // Mouse Y=20 would take the pitch from -5 to 95, but it stops at 60.
        Same(start * Quaternion.AngleAxis(10, Vector3.up) * Quaternion.AngleAxis(60, Vector3.left), s.camera.transform.localRotation);
    }

    [Fact]
    public void ZombieChasesOnTheGroundWithin100()
    {
        Scene s = new Scene();
        Rigidbody body = s.zombie.rigidbody;
        s.Frame("");
        Near(new Vector3(0, -100, 0), body.force);
        s.Frame("");
        // The player at 0 0 0 is -143.13 degrees from the zombie's heading.
        Near(new Vector3(0, 0, Math.Abs(Mathf.Sin(Mathf.Deg2Rad)) * 2000), body.force);
        Assert.Equal(Math.Abs(Mathf.Cos(Mathf.Deg2Rad)) * 2300 * -143.13, body.torque.y, 0);
        // An air line skips OnCollisionStay; on the next grounded frame only the downward push of
        // 100 is left, as on the first frame.
        s.Frame("air");
        s.Frame("");
        Near(new Vector3(0, -100, 0), body.force);
        // Here the player at the origin is sqrt(30² + 140²) ≈ 143.2 away, beyond 100, so the
        // zombie is neither pushed nor turned.
        s.zombie.transform.position = new Vector3(30, 0, 140);
        s.Frame("");
        Near(Vector3.zero, body.force);
        Near(Vector3.zero, body.torque);
    }

    [Fact]
    public void ChainsawDamages()
    {
        Scene s = new Scene();
        Vector3 before = s.zombie.transform.position;
        s.Frame("saw,speed=10");
        Assert.Equal(11, s.zombie.particleEmitter.particleCount);
        Vector3 jolt = s.zombie.transform.position - before;
        Assert.True(Math.Max(Math.Abs(jolt.x), Math.Max(Math.Abs(jolt.y), Math.Abs(jolt.z))) <= 0.15f);
        // A saw line right after another sends OnTriggerStay instead of OnTriggerEnter; either
        // adds 11 particles at these speeds.
        s.Frame("saw,speed=30");
        Assert.Equal(22, s.zombie.particleEmitter.particleCount);
        // A contact with a wheel collider emits nothing; a contact with the chainsaw emits one
        // particle.
        s.zombie.OnCollisionEnter(new Collision { contacts = new[] { new ContactPoint { otherCollider = s.front } } });
        Assert.Equal(22, s.zombie.particleEmitter.particleCount);
        s.zombie.OnCollisionEnter(new Collision { contacts = new[] { new ContactPoint { otherCollider = s.chainsaw } } });
        Assert.Equal(23, s.zombie.particleEmitter.particleCount);
    }

    [Fact]
    public void DeadZombieRespawnsWithFullHealth()
    {
        Scene s = new Scene();
        s.Frame("saw,speed=200");
        Vector3 respawn = s.zombie.transform.position;
        Assert.Equal(3, respawn.y);
        Assert.InRange(respawn.x, -300, 300);
        Assert.InRange(respawn.z, -300, 300);
        // A second saw hit at speed 297 shifts the zombie by a jolt of at most 0.26 and does not
        // send it to a new respawn point.
        s.Frame("saw,speed=297");
        Near(respawn, s.zombie.transform.position, 0.26f);
    }
}
