// Stand-in for the isometric tools kit (IsoTools): an object's isometric position. The world here is
// drawn flat, so the isometric position is the transform's position.
using UnityEngine;

namespace IsoTools
{
    public class IsoObject : MonoBehaviour
    {
        public Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }
}
