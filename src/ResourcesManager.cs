using UnityEngine;

/// <summary>
/// Creates copies of the prefabs in Resources: dinosaur models and the UI items that panels fill
/// their lists with.
/// </summary>
public class ResourcesManager : MonoSingletonBase<ResourcesManager>
{
    /// <summary>
    /// A new model named after its prefab, not yet parented.
    /// </summary>
    public GameObject LoadModel(string modelName)
    {
        return Load(modelName);
    }

    /// <summary>
    /// A new UI item named after its prefab; the caller parents it under its list.
    /// </summary>
    public GameObject LoadUIItem(string itemName)
    {
        return Load(itemName);
    }

    private GameObject Load(string prefabName)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>(prefabName));
        go.name = prefabName;
        return go;
    }
}
