// Stand-in for the Unity engine's Transform and RectTransform: a parent/child hierarchy with local
// position, scale and z rotation, turned into world values through the parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            float angle = worldAngle;
            bool wasRoot = parentTransform == null;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (wasRoot != (newParent == null)) Engine.RootChanged(gameObject, newParent == null);
            if (worldPositionStays)
            {
                position = world;
                Vector3 parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
                localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, angle - (newParent != null ? newParent.worldAngle : 0));
            }
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        internal float worldAngle
        {
            get { return localEulerAngles.z + (parentTransform != null ? parentTransform.worldAngle : 0); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                return parentTransform.TransformPoint(localPosition);
            }
            set
            {
                localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
            }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(localEulerAngles.x, localEulerAngles.y, worldAngle); }
            set { localEulerAngles = new Vector3(value.x, value.y, value.z - (parentTransform != null ? parentTransform.worldAngle : 0)); }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 scaled = Vector3.Scale(lossyScale, local);
            // Only the z angle turns the point, and x and y euler angles are ignored, unlike
            // Unity, which applies the full 3D rotation.
            Vector3 turned = Rotate(scaled, worldAngle);
            return position + turned;
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 turned = Rotate(world - position, -worldAngle);
            Vector3 scale = lossyScale;
            return new Vector3(Div(turned.x, scale.x), Div(turned.y, scale.y), Div(turned.z, scale.z));
        }

        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            if (degrees == 0) return v;
            double r = degrees * Math.PI / 180.0;
            float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        /// <summary>Swaps a plain Transform for a RectTransform, as adding one does in Unity.</summary>
        internal static RectTransform MakeRect(Transform old)
        {
            var rect = new RectTransform();
            rect.gameObject = old.gameObject;
            rect.localPosition = old.localPosition;
            rect.localScale = old.localScale;
            rect.localEulerAngles = old.localEulerAngles;
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                var siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = rect;
                rect.children.Add(child);
            }
            old.gameObject.components[0] = rect;
            return rect;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            // The rectangle takes sizeDelta as its size and ignores anchors; in Unity the rect
            // size equals sizeDelta only when the anchors coincide.
            get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
