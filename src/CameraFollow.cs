using System;
using UnityEngine;

/// <summary>
/// The main camera (with the intro PlayableDirector beside it). It follows the player's dinosaur
/// at the offset and angle of the current CameraType; in Effect mode it stays where the intro puts
/// it under its spawn point. During play the offset and angle follow the dinosaur's level
/// (GameMgr.SetEnvByDinasourLevel).
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance;
    public Camera selfCamera;
    public CameraType curCameraType = CameraType.MainPanel;
    public CameraParam curCameraParam;
    public float followSpeed = 5f;

    /// <summary>
    /// Offset from the dinosaur (local to the spawn point for Effect) and euler angles, in
    /// CameraType order.
    /// </summary>
    public CameraParam[] cameraParams = new CameraParam[]
    {
        new CameraParam(new Vector3(0, 7, -3.3f), new Vector3(60, 0, 0)),   //GamePlay
        new CameraParam(new Vector3(-6, 3, -6), new Vector3(15, 45, 0)),    //MainPanel
        new CameraParam(new Vector3(0, 5, -8), new Vector3(20, 0, 0)),      //Effect
        new CameraParam(new Vector3(-4, 2, -4), new Vector3(10, 45, 0)),    //Select
        new CameraParam(new Vector3(0, 25, -12), new Vector3(60, 0, 0)),    //GameEndEffect
    };

    private Transform target;
    private bool isFollow;
    private bool isImmediate;

    private void Awake()
    {
        Instance = this;
        selfCamera = GetComponent<Camera>();
        curCameraParam = cameraParams[(int)curCameraType];
    }

    public void Init()
    {
        SetTarger();
    }

    public void SetTarger()
    {
        target = CharacterMgr.Instance.transform;
    }

    public void StartFollow()
    {
        isFollow = true;
    }

    public void StopFollow()
    {
        isFollow = false;
    }

    /// <summary>
    /// Switches the view; isImmediate jumps there at once instead of easing over.
    /// </summary>
    public void SetCamera(CameraType cameraType, bool isImmediate = false)
    {
        curCameraType = cameraType;
        curCameraParam = cameraParams[(int)cameraType];
        this.isImmediate = isImmediate;
        if (cameraType == CameraType.Effect)
        {
            transform.localPosition = curCameraParam.distance;
            transform.localEulerAngles = curCameraParam.angle;
        }
    }

    public void SetGameCameraDistance(Vector3 distance)
    {
        cameraParams[(int)CameraType.GamePlay].distance = distance;
    }

    private void LateUpdate()
    {
        if (!isFollow || target == null || curCameraType == CameraType.Effect)
        {
            return;
        }

        Vector3 pos = target.position + curCameraParam.distance;
        Quaternion rotation = Quaternion.Euler(curCameraParam.angle);
        if (isImmediate)
        {
            isImmediate = false;
            transform.position = pos;
            transform.rotation = rotation;
            return;
        }

        float t = followSpeed * Time.deltaTime;
        transform.position = Vector3.Lerp(transform.position, pos, t);
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, t);
    }
}

[Serializable]
public class CameraParam
{
    public Vector3 distance;
    public Vector3 angle;

    public CameraParam(Vector3 distance, Vector3 angle)
    {
        this.distance = distance;
        this.angle = angle;
    }
}
