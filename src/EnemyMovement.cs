/*
 * Each frame, steers this object's NavMeshAgent toward the position of the object tagged Player,
 * which is found once in Awake.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 敌人追踪玩家脚本
/// </summary>
public class EnemyMovement : MonoBehaviour
{
    Transform player;           
    NavMeshAgent nav;           

    void Awake ()
    {
        player = GameObject.FindGameObjectWithTag ("Player").transform;
        nav = GetComponent <NavMeshAgent> ();
    }

    void Update ()
    {
            nav.SetDestination (player.position);
    }
}
