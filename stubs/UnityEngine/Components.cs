// Stand-in for the Unity engine: the character controller and colliders, renderers, sound, and the
// UI (UnityEngine.UI) and text (TMPro) components. Nothing is drawn; art is names only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A box of size centred on its object's position.
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    // Moves its object over the ground plane y = 0 and reports the colliders that its box overlaps;
    // it blocks nothing.
    public class CharacterController : Component
    {
        public float height = 2;
        public float radius = 0.5f;
        public Vector3 center;
        public bool isGrounded { get; private set; }
        readonly HashSet<Collider> entered = new HashSet<Collider>();

        public void Move(Vector3 motion)
        {
            var position = transform.position + motion;
            float bottom = position.y + center.y - height / 2;
            isGrounded = bottom <= 0;
            if (isGrounded)
                position.y -= bottom;
            transform.position = position;
            var middle = position + center;
            foreach (Collider other in FindObjectsOfType(typeof(Collider)))
            {
                if (!other || other.gameObject == gameObject)
                    continue;
                var distance = other.transform.position - middle;
                if (Math.Abs(distance.x) >= radius + other.size.x / 2 || Math.Abs(distance.y) >= height / 2 + other.size.y / 2
                    || Math.Abs(distance.z) >= radius + other.size.z / 2)
                    entered.Remove(other);
                else if (!other.isTrigger)
                    Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { gameObject = other.gameObject });
                else if (entered.Add(other))
                    Engine.Send(gameObject, "OnTriggerEnter", other);
            }
        }
    }

    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    // The speaker is the console: a sound prints its object's name while the volume is above 0.
    public class AudioSource : Component
    {
        public void Play()
        {
            if (AudioListener.volume > 0)
                Console.WriteLine("sound: " + gameObject.name);
        }

        // A printed sound is already over.
        public void Stop()
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}

namespace UnityEngine.UI
{
    public class Image
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public Image image = new Image();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
