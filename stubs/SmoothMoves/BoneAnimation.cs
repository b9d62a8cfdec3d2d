// Stand-in for the bone animation kit (SmoothMoves): the name the files use.
using UnityEngine;

namespace SmoothMoves
{
    public class BoneAnimation : MonoBehaviour { }
}
