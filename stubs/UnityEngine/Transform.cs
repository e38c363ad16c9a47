// Stand-in for the Unity engine (headless, for running the game's scripts here): Transform (hierarchy, local and world placement), RectTransform and Space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _parent == null ? lp : _parent.Point(lp);
            set => lp = _parent == null ? value : _parent.InversePoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>
        /// Multiplies scales component by component up the parent chain and ignores every rotation
        /// on the way. Unity takes lossyScale from the world rotation-and-scale matrix, so under a
        /// rotated parent with uneven scale the two give different values, and so does the world
        /// scale that Attach keeps when it re-parents.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);

        public Transform parent
        {
            get => _parent;
            set
            {
                bool was = gameObject.activeInHierarchy;
                Attach(value, true);
                EngineCore.ActiveChanged(gameObject, was);
            }
        }

        internal Vector3 Point(Vector3 v)
        {
            var p = lp + lr * Vector3.Scale(ls, v);
            return _parent == null ? p : _parent.Point(p);
        }

        internal Vector3 InversePoint(Vector3 v)
        {
            var p = Quaternion.Inverse(lr) * ((_parent == null ? v : _parent.InversePoint(v)) - lp);
            return Vector3.Scale(Inverse(ls), p);
        }

        static Vector3 Inverse(Vector3 s) => new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);

        // Re-parents without lifecycle messages; keeps world placement when asked.
        internal void Attach(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent))
                return;
            var scene = gameObject.Scn;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (p == null)
                gameObject.scene = scene;
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? ws : Vector3.Scale(ws, Inverse(p.lossyScale));
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                lr = lr * q;
            else
                rotation = q * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        // Pivot is the centre; anchoredPosition is taken from the local position.
        internal Vector2 size;

        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector3 anchoredPosition3D { get => lp; set => lp = value; }

        public Vector2 offsetMin
        {
            get => anchoredPosition - size * 0.5f;
            set
            {
                var offset = value - offsetMin;
                size -= offset;
                anchoredPosition += offset * 0.5f;
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + size * 0.5f;
            set
            {
                var offset = value - offsetMax;
                size += offset;
                anchoredPosition += offset * 0.5f;
            }
        }

        // Takes the place of a GameObject's plain Transform (AddComponent<RectTransform>).
        internal RectTransform Replace(Transform old)
        {
            go = old.go;
            lp = old.lp;
            lr = old.lr;
            ls = old.ls;
            _parent = old._parent;
            children = old.children;
            if (_parent != null)
                _parent.children[_parent.children.IndexOf(old)] = this;
            foreach (var child in children)
                child._parent = this;
            go.components[go.components.IndexOf(old)] = this;
            go.tr = this;
            old.destroyed = true;
            return this;
        }
    }
}
