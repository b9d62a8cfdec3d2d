using UnityEngine;

public static class ComponentExtension
{
    /// <summary>
    /// The component of that type on the same object, added when there is none.
    /// </summary>
    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        return component.GetComponent<T>() ?? component.gameObject.AddComponent<T>();
    }
}
