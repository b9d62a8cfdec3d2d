// Stand-in for the 2D path-finding kit (PolyNav): the map (PolyNav2D) holds no polygons, so an agent
// on a map walks straight to its goal at maxSpeed on the player loop and then calls back; an agent
// with no map finds every goal invalid. Obstacles (PolyNavObstacle) are components the game turns
// on and off.
using System;
using UnityEngine;

namespace PolyNav
{
    public class PolyNav2D : MonoBehaviour { }

    public class PolyNavObstacle : MonoBehaviour { }

    public class PolyNavAgent : MonoBehaviour
    {
        public PolyNav2D map;
        public float maxSpeed = 3.5f;
        /// <summary>The goal the agent walks to while it has a path.</summary>
        public Vector2 primeGoal;

        public event Action OnDestinationReached;
        public event Action OnDestinationInvalid;

        bool hasPath;
        Action<bool> reachedCallback;

        /// <summary>Walks to the goal; the callback gets true on arrival, false (at once) when the goal is invalid.</summary>
        public bool SetDestination(Vector2 goal, Action<bool> callback)
        {
            if (map == null)
            {
                Debug.LogWarning("PolyNavAgent " + name + " has no map: the destination is invalid");
                hasPath = false;
                reachedCallback = null;
                OnDestinationInvalid?.Invoke();
                callback?.Invoke(false);
                return false;
            }
            primeGoal = goal;
            reachedCallback = callback;
            hasPath = true;
            return true;
        }

        /// <summary>Stops where it is; the pending callback is dropped.</summary>
        public void Stop()
        {
            hasPath = false;
            reachedCallback = null;
            primeGoal = transform.position;
        }

        void Update()
        {
            if (!hasPath) return;
            var pos = transform.position;
            var next = Vector3.MoveTowards(pos, new Vector3(primeGoal.x, primeGoal.y, pos.z), maxSpeed * Time.deltaTime);
            transform.position = next;
            if (next.x != primeGoal.x || next.y != primeGoal.y) return;
            hasPath = false;
            var callback = reachedCallback;
            reachedCallback = null;
            OnDestinationReached?.Invoke();
            callback?.Invoke(true);
        }
    }
}
