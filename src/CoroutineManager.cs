using UnityEngine;

/// <summary>
/// Coroutine 管理类
/// 因为外面的对象有可能被关闭，协程Coroutine如果跑在关闭的对象上，则不生效，所以，做了Coroutine管理类，用于
/// 启动，关闭，挂起协程
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    /// <summary>
    /// 单例对象
    /// </summary>
    private static CoroutineManager instance;
    /// <summary>
    /// Set when the application quits. From then on Instance returns null, so callers must
    /// handle null.
    /// </summary>
    private static bool _applicationIsQuitting = false;
    /// <summary>
    /// 单例接口
    /// 在类被访问的时候，单例会被初始化
    /// </summary>
    public static CoroutineManager Instance
    {
        get
        {
            if (_applicationIsQuitting)
            {
                return null;
            }

            if (instance == null)
            {
                // A scene instance is reused first. Only a newly created one is kept across scene
                // loads.
                instance = FindObjectOfType<CoroutineManager>();

                if (instance == null)
                {
                    GameObject singleton = new GameObject();
                    singleton.name = "(Singleton)" + typeof(CoroutineManager).ToString();
                    instance = singleton.AddComponent<CoroutineManager>();

                    DontDestroyOnLoad(singleton);
                }
            }
            return instance;
        }
    }

    public void Init()
    {
        // Renames the object, replacing the "(Singleton)" name given on creation.
        gameObject.name = "CoroutineManager";
    }

    public void OnApplicationQuit()
    {
        _applicationIsQuitting = true;
    }
}
