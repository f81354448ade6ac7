/*
 * Shows the player's dinosaur on the results screen. A prefab is instantiated under a container,
 * its animator is initialised, and the preview camera is placed by the dinosaur's type. The last
 * id is kept, so the same dinosaur is not loaded twice.
 */
using UnityEngine;

public class ShowDinosaurModel : MonoBehaviour
{
    public Transform container;
    public Transform cameraTransform;
    public GameObject dinasourModelGO;
    public int id;
    public AnimatorMgr animatorMgr;
    /// <summary>
    /// The previous model is destroyed before the new one is parented and reset to the container's
    /// origin. Camera distance and angle come from GameOverCameraData for the type.
    /// </summary>
    public void LoadModel(int id)
    {
        if (this.id != id)
        {
            UnLoadModel();
            this.id = id;
            string prefabName = SingletonBase<SelfAnimalData>.Instance.GetPrefabName(id);
            GameObject go = ResourcesManager.Instance.LoadModel(prefabName);
            go.transform.SetParent(container);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            dinasourModelGO = go;
            animatorMgr = go.GetComponentInChildren<AnimatorMgr>();
            animatorMgr.Init();
            int type = DataProperyTool.GetDinasourType(id);
            cameraTransform.localPosition = SingletonBase<GameOverCameraData>.Instance.GetCameraDistance(type);
            Quaternion rotation = Quaternion.Euler(SingletonBase<GameOverCameraData>.Instance.GetCameraAngle(type));
            cameraTransform.localRotation = rotation;
        }
    }
    private void UnLoadModel()
    {
        if (dinasourModelGO != null)
        {
            Destroy(dinasourModelGO);
        }
    }
}
