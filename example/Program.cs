// The start: plays the Unity host's part. It builds the scene that the scripts expect and runs it
// frame by frame from standard input, one line a frame; the scripts compute every result.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
    Console.Write(scene.Frame(line));

public class Scene
{
    public readonly ChariScript chari;
    public readonly WheelCollider front, rear, trainingR, trainingL;
    public readonly Transform centerOfMass, model, frontWheel, rearWheel, handle;
    public readonly SphereCollider chainsaw, obstacle;
    public readonly Camera camera;
    public readonly MouseLook look;
    public readonly MouseCursor cursor;
    public readonly GUIScript gui;
    public readonly ZombieScript zombie;
    public readonly EnemyChari enemy;
    /// <summary>
    /// Whether the previous line held saw; Frame turns a saw word into a trigger stay when this is
    /// true and a trigger enter when it is false.
    /// </summary>
    bool sawing;

    /// <summary>
    /// The static scene list, input and cursor lock outlive any earlier Scene, so they are reset
    /// here before any object is made.
    /// </summary>
    public Scene()
    {
        GameObject.scene.Clear();
        Input.SetFrame(new string[0], new Dictionary<string, float>());
        Screen.lockCursor = false;

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        centerOfMass = Child(player.transform, "CenterOfMass");
        // StartSetsUpTheBike expects the rigidbody's centre of mass to equal this offset once
        // ChariScript.Start has run.
        centerOfMass.localPosition = new Vector3(0, -0.5f, 0.2f);
        front = Child(player.transform, "FrontWheelCollider").gameObject.AddComponent<WheelCollider>();
        rear = Child(player.transform, "RearWheelCollider").gameObject.AddComponent<WheelCollider>();
        trainingR = Child(player.transform, "RearTrainingWheelColliderR").gameObject.AddComponent<WheelCollider>();
        trainingL = Child(player.transform, "RearTrainingWheelColliderL").gameObject.AddComponent<WheelCollider>();
        model = Child(Child(player.transform, "Chari"), "superbicycle");
        frontWheel = Child(model, "FrontWheel");
        rearWheel = Child(model, "RearWheel");
        handle = Child(model, "handle");
        chainsaw = Child(player.transform, "Chainsaw").gameObject.AddComponent<SphereCollider>();
        chainsaw.transform.localPosition = new Vector3(0, 0, 1);
        chari = player.AddComponent<ChariScript>();

        GameObject view = new GameObject("Camera");
        camera = view.AddComponent<Camera>();
        look = view.AddComponent<MouseLook>();
        look.cam = camera;

        GameObject pointer = new GameObject("Cursor");
        pointer.AddComponent<GUITexture>();
        cursor = pointer.AddComponent<MouseCursor>();

        gui = new GameObject("GUI").AddComponent<GUIScript>();
        gui.map = new Texture2D();
        gui.dot = new Texture2D();

        GameObject zombieObject = new GameObject("Zombie");
        // Fifty units from the player at the origin; the direction to the player, (-30, -40), lies
        // atan2(-30, -40) = -143.13 degrees from the zombie's forward axis.
        zombieObject.transform.position = new Vector3(30, 0, 40);
        zombieObject.AddComponent<Rigidbody>();
        zombieObject.AddComponent<ParticleEmitter>();
        zombie = zombieObject.AddComponent<ZombieScript>();

        GameObject enemyObject = new GameObject("Enemy");
        enemyObject.transform.position = new Vector3(200, 0, 0);
        enemyObject.AddComponent<Rigidbody>();
        enemy = enemyObject.AddComponent<EnemyChari>();
        // On the enemy's right ray, 52 ahead.
        obstacle = new GameObject("Obstacle").AddComponent<SphereCollider>();
        obstacle.transform.position = new Vector3(215, 0, 50);
        obstacle.radius = 5;

        // Start runs only once every object exists, so each script's Start can reach the whole
        // scene list.
        chari.Start();
        look.Start();
        gui.Start();
        zombie.Start();
        enemy.Start();
    }

    /// <summary>
    /// The child keeps a zero local position, so it sits at the parent's origin until moved, and it
    /// joins the scene list like any object.
    /// </summary>
    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }

    // One frame: its input, then Unity's order of messages; returns what the scripts changed.
    public string Frame(string line)
    {
        Rigidbody body = chari.rigidbody, zombieBody = zombie.rigidbody, enemyBody = enemy.rigidbody;
        // The last frame's sums are cleared as this one starts, so a test can still read them.
        body.force = body.torque = zombieBody.force = zombieBody.torque = enemyBody.force = enemyBody.torque = Vector3.zero;
        // GUI calls append to this shared list; emptying it here leaves only this frame's OnGUI
        // output to report.
        GUI.lines.Clear();

        List<string> keys = new List<string>();
        Dictionary<string, float> axes = new Dictionary<string, float>();
        bool click = false, saw = false, air = false;
        // Words are comma-separated, trimmed, empties dropped. A name=value pair sets speed
        // (velocity along the player's forward), rpm (front wheel) or else an axis; bare click,
        // saw or air set flags; any other word is a held key. So "w,Horizontal=1,speed=25" holds
        // w, sets axis Horizontal to 1 and velocity to forward × 25.
        foreach (string word in line.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = word.Split('=');
            // A bare speed or rpm reads as 0; a word with more than one '=' also gets 0 and,
            // unless it starts with speed or rpm, is kept as a key. A value that is not a number
            // makes float.Parse throw.
            float value = pair.Length == 2 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 0;
            if (pair[0] == "speed") body.velocity = chari.transform.forward * value;
            else if (pair[0] == "rpm") front.rpm = value;
            else if (pair.Length == 2) axes[pair[0]] = value;
            else if (word == "click") click = true;
            else if (word == "saw") saw = true;
            else if (word == "air") air = true;
            else keys.Add(word);
        }
        // SetFrame moves last frame's keys aside, which lets GetKeyDown report only keys missing
        // from the previous line.
        Input.SetFrame(keys, axes);

        // Physics comes first, in Unity's order: each FixedUpdate, then collision and trigger
        // messages, then the click, before any Update.
        chari.FixedUpdate();
        enemy.FixedUpdate();
        zombie.FixedUpdate();
        if (!air) zombie.OnCollisionStay();
        // So lines saw, saw, (none), saw send enter, stay, nothing, enter.
        if (saw && sawing) zombie.OnTriggerStay(chainsaw);
        else if (saw) zombie.OnTriggerEnter(chainsaw);
        sawing = saw;
        if (click) cursor.OnMouseDown();

        chari.Update();
        enemy.Update();
        zombie.Update();
        cursor.Update();
        look.Update();

        gui.OnGUI();
        cursor.OnGUI();

        StringBuilder output = new StringBuilder();
        // F rounds to at most two decimals in the invariant culture, so 666.6667 prints as 666.67
        // and 1500 as 1500; E prints Euler angles, each in 0..360.
        output.AppendLine($"Player motor {F(rear.motorTorque)} brake {F(rear.brakeTorque)} steer {F(front.steerAngle)} front {E(frontWheel.localRotation)} rear {E(rearWheel.localRotation)} handle {E(handle.localRotation)} model {E(model.localRotation)} position {V(body.position)} rotation {E(body.rotation)} force {V(body.force)}");
        output.AppendLine($"Camera rotation {E(camera.transform.localRotation)}");
        output.AppendLine($"Cursor locked {Screen.lockCursor} texture {cursor.guiTexture.enabled}");
        output.AppendLine($"Zombie position {V(zombieBody.position)} force {V(zombieBody.force)} torque {V(zombieBody.torque)} particles {zombie.particleEmitter.particleCount}");
        output.AppendLine($"Enemy heading {F(enemy.transform.rotation.eulerAngles.y)} force {V(enemyBody.force)}");
        foreach (string guiLine in GUI.lines)
            output.AppendLine("GUI " + guiLine);
        return output.ToString();
    }

    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
    static string V(Vector3 v) => $"({F(v.x)} {F(v.y)} {F(v.z)})";
    static string E(Quaternion q) => V(q.eulerAngles);
}
