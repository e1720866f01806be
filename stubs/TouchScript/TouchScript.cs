// Stand-in for TouchScript's PressGesture and TouchHit, not the real plug-in: the host presses
// the gesture's object at a point (Press), which raises Pressed; GetTargetHitResult then gives
// that point, as the game's tap handler reads it.
using System;
using UnityEngine;

namespace TouchScript.Hit
{
    /// <summary>Where a touch hit its target.</summary>
    public struct TouchHit
    {
        public TouchHit(Vector3 point)
        {
            Point = point;
        }

        public Vector3 Point { get; }
    }
}

namespace TouchScript.Gestures
{
    using TouchScript.Hit;

    /// <summary>Raises Pressed when its object is pressed.</summary>
    public class PressGesture : MonoBehaviour
    {
        public event EventHandler<EventArgs> Pressed;

        private TouchHit lastHit;
        private bool hasHit;

        /// <summary>
        /// Host side: a press on this object at <paramref name="point"/>. Nothing happens (false)
        /// when the gesture is not active and enabled, or when the object's 2D collider (what the
        /// touch would hit) is switched off.
        /// </summary>
        public bool Press(Vector3 point)
        {
            if (this == null || !enabled || !gameObject.activeInHierarchy)
                return false;
            Collider2D hitArea = GetComponent<Collider2D>();
            if (hitArea != null && !hitArea.enabled)
                return false;
            lastHit = new TouchHit(point);
            hasHit = true;
            Pressed?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>The hit of the last press; false before any.</summary>
        public bool GetTargetHitResult(out TouchHit hit)
        {
            hit = lastHit;
            return hasHit;
        }
    }
}
