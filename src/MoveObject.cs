using UnityEngine;

/// <summary>
/// Moves its object round a circle that starts where the object was placed, facing the way it
/// goes. It moves only while a round is playing and not paused by its owner (a firing helicopter).
/// </summary>
public class MoveObject : MonoBehaviour
{
    public float radius = 20f;
    public float speed = 6f; //每秒移动的距离

    private bool isPause;
    private bool isInit;
    private Vector3 center;
    private float angle;

    public void SetPuase(bool isPause)
    {
        this.isPause = isPause;
    }

    /// <summary>
    /// Back to the starting point; the first call takes the placed position as that point.
    /// </summary>
    public void ResetMove()
    {
        if (!isInit)
        {
            isInit = true;
            center = transform.position - Vector3.right * radius;
        }
        angle = 0;
        isPause = false;
        transform.position = center + Vector3.right * radius;
    }

    private void Update()
    {
        if (isPause || !isInit || GameMgr.Instance.gameState != GameState.Playing)
        {
            return;
        }

        angle += speed / radius * Time.deltaTime;
        Vector3 pos = center + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
        Vector3 forward = pos - transform.position;
        transform.position = pos;
        if (forward != Vector3.zero)
        {
            transform.forward = forward.normalized;
        }
    }
}
