/*
 * Generic singleton base. Instance first looks for an existing component of type T in the scene.
 * If none exists, it creates, or reuses, a GameObject named after T, adds T to it and keeps it
 * across scene loads. Subclasses override Init, which is empty here.
 */
using UnityEngine;
/// <summary>
/// Description  : Mono单例MonoSingletonBase基类（继承于MonoBehavior类）
/// </summary>
public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
{
	#region Fields
	/// <summary>
	/// 单例
	/// </summary>
	private static T _instance;
	#endregion

	#region Properties
	/// <summary>
	/// 单例对象
	/// </summary>
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				// 如果调用单例时忘记创建实例那么框架会自动创建一个单例
                _instance = (T)FindObjectOfType(typeof(T));

                // When duplicates exist, an error is logged and the one FindObjectOfType returned
                // stays cached.
                if (FindObjectsOfType(typeof(T)).Length > 1)
                {
                    Debug.LogError( typeof(T) +"多个实例！" );
                    return _instance;
                }

                if (_instance == null)
                {
                    string instanceName = typeof(T).Name;
                    // An existing GameObject with the type's name is reused, so the component is
                    // attached there instead of to a new object.
                    GameObject instanceGO = GameObject.Find(instanceName);
                    if (instanceGO == null)
                        instanceGO = new GameObject(instanceName);
                    _instance = instanceGO.AddComponent<T>();
                    DontDestroyOnLoad(instanceGO);  // make instance persistent.
                    Debug.LogWarning("ERROR: There is no active " + instanceName + ".  A new instance has been created.");
                }
            }

			return _instance;
		}
	}

    /// <summary>
    /// 是否被销毁
    /// </summary>
    public static bool isDestroy = false;
    #endregion

    #region UnityMethods
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {

    }
    /// <summary>
    /// isDestroy is static per closed type T. It is set when any instance of T is destroyed and is
    /// never reset here.
    /// </summary>
    public void OnDestroy()
    {
        isDestroy = true;
    }
    #endregion
}
