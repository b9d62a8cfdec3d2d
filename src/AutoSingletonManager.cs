/*
 * Gives each manager type T one shared component through Instance, which searches the loaded
 * scenes for a T and otherwise creates a GameObject named after T to hold one. The fields are
 * static in a generic class, so each closed type T keeps its own instance and init flag.
 */
using UnityEngine;
public abstract class AutoSingletonManager : MonoBehaviour
{
}

public abstract class AutoSingletonManager<T> : AutoSingletonManager where T : AutoSingletonManager
{
    private static bool _isInit = false;
    private static T _instance = null;

    private static bool Compare<T1>(T1 x, T1 y) where T1 : class
    {
        return object.ReferenceEquals(x,y);
    }

    public static T Instance
    {
        get
        {
            // Reference comparison bypasses Unity's overloaded equality, so any cached reference
            // that is not null is returned without a new search.
            if (!Compare(null, _instance))
                return _instance;
            else
            {
                InitInstance();
                return _instance;
            }
        }
    }

    public virtual void Awake()
    {
        InitInstance();

        DontDestroyOnLoad(gameObject);

    }

    public static void InitInstance(bool shouldInitManager = false)
    {
        System.Type type = typeof(T);

        _instance = FindObjectOfType<T>();

        if (Compare(_instance, null))
        {
            _instance = new GameObject(type.Name).AddComponent<T>();
        }

        if (shouldInitManager == true)
        {
            (_instance as AutoSingletonManager<T>).InitManager();
        }

        _isInit = true;
    }

    public static bool IsInit()
    {
        return _isInit;
    }


    public virtual void InitManager()
    {
    }
}
