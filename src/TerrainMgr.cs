/*
 * Keeps a 3x3 block of terrain tiles centred on the character. A coroutine calls RefreshGrassPos
 * every checkInterval seconds. That method finds the grid cell under the character, fills a reused
 * list of nine neighbouring cells, and moves the i-th child of terrainContainer to the i-th cell.
 * Init needs CharacterMgr's dinosaurMove and at least nine children under terrainContainer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerrainMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is usable only after this component has woken up.
    /// </summary>
    public static TerrainMgr Instance;
    public int drawLengthX = 300;
    public int drawLengthZ = 300;
    private Transform characterTransform;
    public float checkInterval = 1f;

    //地形管理
    private List<Transform> terrianList = new List<Transform>();
    /// <summary>
    /// Last computed cell indices; they are overwritten on every refresh.
    /// </summary>
    public int curXIndex=0;
    public int curZIndex=0;
    public Transform terrainContainer;
    private void Awake()
    {
        Instance = this;
    }
    public void SetTarget()
    {
        characterTransform = CharacterMgr.Instance.dinosaurMove.transform;
    }
    private void InitTerrianList()
    {
        for (int i = 0; i < terrainContainer.childCount; i++)
        {
            // Child order fixes which tile goes to which of the nine cells.
            terrianList.Add(terrainContainer.GetChild(i));
        }
    }
    public void Init()
    {
        characterTransform = CharacterMgr.Instance.dinosaurMove.transform;
        InitTerrianList();
        BeginCheck();
    }
    public void BeginCheck()
    {
        // Started by name so that EndCheck can stop it with the same string.
        StartCoroutine("IECheckInterval");
    }
    public void EndCheck()
    {
        StopCoroutine("IECheckInterval");
    }
    //1s刷新一次地形
    private IEnumerator IECheckInterval()
    {
        while (true)
        {
            RefreshGrassPos();
            yield return new WaitForSeconds(checkInterval);
        }
        
    }
    public void RefreshGrassPos()
    {
        Vector3 playerPos = characterTransform.position;


        // FloorToInt keeps negative coordinates correct. With a length of 300, x=299 gives 0,
        // x=450 gives 1 and x=-1 gives -1.
        int xIndex = Mathf.FloorToInt(playerPos.x/ drawLengthX);
        int zIndex = Mathf.FloorToInt(playerPos.z / drawLengthZ);

        curXIndex = xIndex;
        curZIndex = zIndex;

        terrainPosList = GetNearPosInfo(xIndex, zIndex);
        Vector3 curPos = Vector3.zero;
        for (int i = 0; i < terrainPosList.Count; i++)
        {
            var param = terrainPosList[i];
            // Each tile is placed at its cell's minimum corner: cell index 1 becomes x=300 and
            // index -1 becomes x=-300.
            curPos.x = param.xIndex * drawLengthX;
            curPos.y = 0;
            curPos.z = param.zIndex * drawLengthZ;
            // Requires terrianList to hold at least nine tiles.
            var item = terrianList[i];
            // The position is written only when it differs, so tiles already in place are left
            // untouched.
            if (item.position!=curPos)
            {
                item.position = curPos;
            }
        }
    }
    private List<TerrianPosParam> terrainPosList;
    private List<TerrianPosParam> GetNearPosInfo(int xIndex, int zIndex)
    {
       
        // The list and its nine entries are allocated once and reused. The returned list is the
        // same object as the field.
        if (terrainPosList==null)
        {
            terrainPosList= new List<TerrianPosParam>();
            for (int i = 0; i < 9; i++)
            {
                terrainPosList.Add(new TerrianPosParam());
            }
        }
        // The order is: own cell, (0,+1), (+1,+1), (+1,0), (+1,-1), (0,-1), (-1,-1), (-1,0),
        // (-1,+1).
        terrainPosList[0].SetData(xIndex, zIndex);//自身所在区域
        terrainPosList[1].SetData(xIndex, zIndex+1);
        terrainPosList[2].SetData(xIndex+1, zIndex+1);
        terrainPosList[3].SetData(xIndex + 1, zIndex);
        terrainPosList[4].SetData(xIndex + 1, zIndex-1);
        terrainPosList[5].SetData(xIndex, zIndex - 1);
        terrainPosList[6].SetData(xIndex - 1, zIndex - 1);
        terrainPosList[7].SetData(xIndex - 1, zIndex);
        terrainPosList[8].SetData(xIndex - 1, zIndex + 1);
        return terrainPosList;
    }
    class TerrianPosParam
    {
        /// <summary>
        /// x轴索引
        /// </summary>
        public int xIndex;
        /// <summary>
        /// z轴索引
        /// </summary>
        public int zIndex;
        /// <summary>
        /// id
        /// </summary>
        public string strId;
        public TerrianPosParam() { }
        public void SetData(int x,int z)
        {
            xIndex = x;
            zIndex = z;
            // For example, (2,-1) gives "2--1".
            strId= xIndex + "-" + zIndex;
        }
        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        public string GetStrId()
        {
            return strId;
        }
    }
}
