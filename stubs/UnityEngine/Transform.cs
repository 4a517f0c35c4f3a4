// Stand-in for the Unity engine: the hierarchy. Positions are world positions; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        Transform parent_;
        Vector3 angles;
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;

        public Vector3 localEulerAngles {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }
        static float Wrap(float a) => ((a % 360) + 360) % 360;

        public Transform parent { get => parent_; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) {
            Engine.ChangeActivation(gameObject, () => {
                parent_?.children.Remove(this);
                parent_ = p;
                p?.children.Add(this);
            });
        }

        public void SetAsFirstSibling() { parent_.children.Remove(this); parent_.children.Insert(0, this); }
        public void SetAsLastSibling() { parent_.children.Remove(this); parent_.children.Add(this); }

        public Transform Find(string path) {
            Transform t = this;
            foreach (string part in path.Split('/')) {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        // Turns the forward (+Z) axis toward the target.
        public void LookAt(Transform target) {
            // LookAt here writes local Euler angles even under a rotated parent and always sets
            // zero roll, while Unity sets the world rotation.
            Vector3 d = new Vector3(target.position.x - position.x, target.position.y - position.y, target.position.z - position.z);
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            localEulerAngles = new Vector3(pitch, yaw, 0);
        }

        internal override Component Copy() {
            Transform t = (Transform)base.Copy();
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
