// Stand-in for Unity's Transform: local position, rotation and scale under a parent, and the world values made from them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] private Vector3 _localPosition;
        [SerializeField] private Quaternion _localRotation = Quaternion.identity;
        [SerializeField] private Vector3 _localScale = Vector3.one;
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set
            {
                if (_parent == null)
                {
                    _localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                Vector3 scale = _parent.lossyScale;
                _localPosition = new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        /// <summary>
        /// Read-only here, unlike Unity, where assigning up, forward or right turns the transform
        /// so that axis points the given way.
        /// </summary>
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, _parent))
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            gameObject.Refresh();
        }

        /// <summary>Moves in the object's own axes.</summary>
        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }

        /// <summary>Rotates by Euler angles in the object's own axes.</summary>
        public void Rotate(Vector3 eulers)
        {
            _localRotation = (_localRotation * Quaternion.Euler(eulers)).Normalized();
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            return this.position + rotation * Vector3.Scale(lossyScale, position);
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
