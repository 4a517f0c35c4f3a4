// Stand-in for the Unity engine: animation, sound, camera and renderers. Nothing is drawn or heard; what plays is recorded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class AnimationClip : Object {
        public float length;
        public float frameRate = 30;
    }

    public class AnimationState {
        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1;
        internal bool playing;
        public float length => clip.length;
    }

    public class Animation : Behaviour {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public bool isPlaying => states.Values.Any(s => s.playing);
        public IEnumerable<AnimationState> Playing => states.Values.Where(s => s.playing).ToArray();

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { name = newName, clip = clip };

        // Cuts the frames firstFrame to lastFrame of clip into a clip of its own.
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) =>
            AddClip(new AnimationClip { name = newName, frameRate = clip.frameRate, length = (lastFrame - firstFrame) / clip.frameRate }, newName);

        // Plays the named clip from its state's time at its speed, and stops the others.
        public bool Play(string name) {
            if (this[name] == null) return false;
            foreach (AnimationState s in states.Values) s.playing = false;
            this[name].playing = true;
            return true;
        }

        public void Sample() { }

        public void Stop() {
            foreach (AnimationState s in states.Values) {
                s.playing = false;
                s.time = 0;
            }
        }

        // A clip that runs past either end stops and rewinds.
        void Update() {
            foreach (AnimationState s in Playing) {
                s.time += s.speed * Time.deltaTime;
                if (s.time < 0 || s.time > s.length) {
                    s.playing = false;
                    s.time = 0;
                }
            }
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool isPlaying;
        public AudioClip lastOneShot;
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { if (clip != null) lastOneShot = clip; }
    }

    public class Camera : Behaviour {
        public static Camera main => FindObjectOfType<Camera>();

        // The stand-in keeps screen x and y as they are and places the point at depth z in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, transform.position.z + position.z);
    }

    public class Renderer : Component {
        Material[] mats = { new Material { name = "Default-Material" } };
        public bool enabled = true;
        public Material material { get => mats[0]; set => mats[0] = value; }
        public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
    }

    public class MeshRenderer : Renderer { }

    public class MeshCollider : Component { }

    public class Canvas : Behaviour { }
}
