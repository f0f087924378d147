// Stand-in for the Unity engine: scene objects and their components, as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject
    {
        // Host: the objects of the loaded scene; a new scene clears it.
        public static readonly List<GameObject> scene = new List<GameObject>();

        public string name, tag;
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public static GameObject FindWithTag(string tag) => scene.Find(g => g.tag == tag);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Camera : Behaviour { }

    public class GUITexture : Behaviour { }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Host: sets the parent; the local position and rotation stay as they are.
        public Transform parent
        {
            get => parentTransform;
            // Unity moves a child out of its old parent, keeps its world position and rotation,
            // and takes null to detach; this stub never removes it from a former parent's list, so
            // the world pose shifts, and null throws.
            set { parentTransform = value; value.children.Add(this); }
        }

        public Transform Find(string name) => children.Find(c => c.name == name);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        // Turns about the object's own axes.
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 euler) => Rotate(euler.x, euler.y, euler.z);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
    }

    // Physics is not rebuilt: forces are summed in world space for the host to show and clear.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public Vector3 force, torque;

        /// <summary>
        /// Read-only here, unlike Unity, where a rigidbody's position and rotation can also be set.
        /// </summary>
        public Vector3 position => transform.position;
        public Quaternion rotation => transform.rotation;

        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
        public void AddForce(Vector3 f) => force = force + f;
        public void AddRelativeForce(Vector3 f) => AddForce(rotation * f);
        public void AddRelativeTorque(Vector3 t) => torque = torque + rotation * t;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class CharacterController : Collider { }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, rpm, suspensionDistance;
        public JointSpring suspensionSpring;
    }

    public struct ContactPoint
    {
        public Collider otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public class ParticleEmitter : Component
    {
        // Host: how many particles were emitted.
        public int particleCount;

        public void Emit(int count) => particleCount += count;
    }

    public class Texture { }

    public class Texture2D : Texture { }

    public enum ScaleMode { ScaleToFit }
}
