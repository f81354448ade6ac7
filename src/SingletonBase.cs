/*
 * Creates one shared T with its parameterless constructor on the first Instance read. The getter
 * never calls Init.
 */
using UnityEngine;

public abstract class SingletonBase<T> where T:new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }

            return instance;
        }
    }

    public virtual void Init()
    {
    }
}
