using UnityEngine;

/// <summary>
/// Singleton component: the one in the scene, or a new object named after T when there is none.
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour, ISingletonMonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    public bool isSingletonObject
    {
        get { return instance == this; }
    }
}
