// Stand-in for Unity's camera, sprites, sound, particles and animator: they keep the state the game
// sets (what played, which animation state) and draw or play nothing.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>Screen and world units are the same here; the point lands on the scene's plane (z 0).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, 0); }
    }

    public class Sprite : Object
    {
        public Bounds bounds;

        /// <summary>A blank placeholder sprite with a name and a size in world units.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds.size = new Vector3(width, height, 0);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
        public void Emit(int count) { }
    }

    /// <summary>Keeps the state played and when it started; every clip is taken as one second long.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        double started;
        public string lastTrigger { get; private set; }
        public void Play(string stateName) { state = stateName; started = Engine.now; }
        public void SetTrigger(string name) { lastTrigger = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state, (float)(Engine.now - started)); }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public float normalizedTime { get; }
        public bool IsName(string name) { return state == name; }
    }
}
