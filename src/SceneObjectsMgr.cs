using UnityEngine;

/// <summary>
/// Scenery that stays around the player's dinosaur (sky, clouds, far decorations): the objects
/// under this one follow the dinosaur over the ground, keeping their own height.
/// </summary>
public class SceneObjectsMgr : MonoBehaviour
{
    public static SceneObjectsMgr Instance;
    private Transform targetTransform;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        SetTarget();
    }

    public void SetTarget()
    {
        targetTransform = CharacterMgr.Instance.dinosaurMove.transform;
    }

    private void LateUpdate()
    {
        if (targetTransform == null)
        {
            return;
        }
        Vector3 pos = targetTransform.position;
        pos.y = transform.position.y;
        transform.position = pos;
    }
}
