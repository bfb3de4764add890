// Stand-in for the Unity engine: the data of a collision or trigger, which the host part delivers
// with SendMessage("OnCollisionEnter", collision) and the like, and the Animator. No physics engine
// and no animation run here. Not Unity's code; only the members this project calls.
namespace UnityEngine {
    public struct ContactPoint {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision {
        public GameObject gameObject;
        public Rigidbody rigidbody;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Collider : Component {
    }

    public class Rigidbody : Component {
        public float mass = 1f;
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class RuntimeAnimatorController : Object {
    }

    public class Animator : Behaviour {
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorUpdateMode updateMode;
        public void SetTrigger(string name) { }
    }

    public class Sprite : Object {
    }

    public class Texture2D : Object {
    }
}
