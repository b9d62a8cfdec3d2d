using System.Collections;
using PolyNav;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// A character's body: which way it faces, its idle animation, its fade, and its navigation
    /// obstacle. While updateAnimation is on, it faces the way its character walks.
    /// </summary>
    public class CharacterAutoAction : MonoBehaviour
    {
        public PolyNavObstacle polyNavObstacle;
        public CharacterDirectionType characterDirectionType;
        public bool isDirectionChangeAvailable = true;
        public string idleAnimationName;
        /// <summary>
        /// 0 is invisible, 1 fully visible.
        /// </summary>
        public float alpha = 1f;

        bool _updateAnimation;
        Vector3 _lastPosition;

        public bool updateAnimation
        {
            get { return _updateAnimation; }
            set
            {
                _updateAnimation = value;
                _lastPosition = transform.position;
            }
        }

        void Update()
        {
            if (_updateAnimation == false) return;
            var position = transform.position;
            // Standing still again ends the walk.
            if (position == _lastPosition)
            {
                _updateAnimation = false;
                return;
            }
            SetDirection(position + (position - _lastPosition));
            _lastPosition = position;
        }

        /// <summary>
        /// Faces the nearest of the eight directions toward the target, when the body may turn.
        /// </summary>
        public void SetDirection(Vector3 target)
        {
            if (isDirectionChangeAvailable == false) return;
            var d = target - transform.position;
            float ax = Mathf.Abs(d.x), ay = Mathf.Abs(d.y);
            if (ax == 0 && ay == 0) return;
            // tan(22.5°): within it of an axis, the body faces along that axis.
            const float tan = 0.4142f;
            if (ay <= ax * tan) characterDirectionType = d.x < 0 ? CharacterDirectionType.Left : CharacterDirectionType.Right;
            else if (ax <= ay * tan) characterDirectionType = d.y < 0 ? CharacterDirectionType.Down : CharacterDirectionType.Up;
            else if (d.y < 0) characterDirectionType = d.x < 0 ? CharacterDirectionType.LeftDown : CharacterDirectionType.RightDown;
            else characterDirectionType = d.x < 0 ? CharacterDirectionType.LeftUp : CharacterDirectionType.RightUp;
        }

        public void SetIdleAnimation(string animationName)
        {
            idleAnimationName = animationName;
        }

        /// <summary>
        /// Back to a visible body at rest.
        /// </summary>
        public void Reset()
        {
            _updateAnimation = false;
            alpha = 1f;
        }

        public void SetVisible()
        {
            alpha = 1f;
        }

        public void SetInvisible()
        {
            alpha = 0f;
        }

        public IEnumerator FadeIn(float duration)
        {
            return Fade(0f, 1f, duration);
        }

        public IEnumerator FadeOut(float duration)
        {
            return Fade(alpha, 0f, duration);
        }

        IEnumerator Fade(float from, float to, float duration)
        {
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                alpha = Mathf.Lerp(from, to, t / duration);
                yield return null;
            }
            alpha = to;
        }
    }
}
