using UnityEngine;

/// <summary>
/// Creates copies of the prefabs in Resources: dinosaur models, the panels, and the UI items that
/// panels fill their lists with.
/// </summary>
public class ResourcesManager : MonoSingletonBase<ResourcesManager>
{
    /// <summary>
    /// A new model named after its prefab, not yet parented.
    /// </summary>
    public GameObject LoadModel(string modelName)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>(modelName));
        go.name = modelName;
        return go;
    }

    /// <summary>
    /// A new panel or UI item named after its prefab; the caller parents it (a UI item under its list).
    /// </summary>
    public GameObject LoadUIItem(string itemName)
    {
        return LoadModel(itemName);
    }
}
