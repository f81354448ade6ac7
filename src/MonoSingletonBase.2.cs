using UnityEngine;

public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            // Lookup order is the cached value, then a scene search, then a new GameObject named
            // "(Singleton)" plus the type name. Init is not called here.
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    instance = new GameObject("(Singleton)" + typeof(T).ToString()).AddComponent<T>() as T;
                }
            }
            return instance;
        }
    }

    public abstract void Init();
}
