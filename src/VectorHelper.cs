/*
 * Compares positions approximately: vectors count as equal when their squared distance is under
 * 0.001, so closer than about 0.0316. The Transform overload ignores z.
 */
using UnityEngine;

public static class VectorHelper
{
    public static bool V2Equal(Vector2 v1, Vector2 v2)
    {
        return (Vector2.SqrMagnitude(v1 - v2) < 0.001f);
    }

    public static bool V2Equal(Transform t1, Transform t2)
    {
        return (Vector2.SqrMagnitude(new Vector2(t1.position.x, t1.position.y) - new Vector2(t2.position.x, t2.position.y)) < 0.001f);
    }

    public static bool V3Equal(Vector3 v1, Vector3 v2)
    {
        return (Vector3.SqrMagnitude(v1 - v2) < 0.001f);
    }
}
