/*
 * Splits a coin value into at most five pooled coins that fly outward from a point, and tracks
 * coins that have not yet been collected. DropCoin adds each spawned coin to coinList, RecycleCoin
 * removes and despawns one, and GetMissCoinCount adds coins still listed to autoRecycleCoinCount.
 * Init must run first so the pool is set.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class DropManager : MonoSingletonBase<DropManager> 
{
	private SpawnPool pool;
	public List<Coin> coinList = new List<Coin>();
	public int autoRecycleCoinCount;
	public override void Init()
	{
		pool = PoolManager.Pools["GamePSPool"];
	}

	public void DropCoin(Vector3 pos,int coinVal)
	{
		int coinUpToCount = 5;//一次限制generateCoin5枚coin
		// Example: 12 gives 5 coins worth 2 each, and the remainder 2 adds one to the first two,
		// making 3,3,2,2,2; 3 gives 3 coins of 1; 0 spawns nothing.
		int drop_num = coinVal <= coinUpToCount ? coinVal : coinUpToCount;//最终掉落coin数量
		int[] assign_num = new int[drop_num];
		int remainder = coinVal % coinUpToCount;
		for(int i = 0; i< drop_num;i++)
		{
			int num = coinVal/coinUpToCount;
			num = num <= 0 ? 1 : num;
			assign_num[i] = num;
		}
		if(coinVal > coinUpToCount)
		{
			for (int i = 0; i< remainder;i ++)
			{
				assign_num[i]++;
			}
		}

		//求主角的dir，因为有摄像机的角度
		Vector3 dir = CharacterMgr.Instance.transform.forward.normalized;

		for(int i = 0;i < drop_num; i++)
		{
			//需要在生成Coin前先设置值
			Transform trans = pool.Spawn("Coin");
			trans.gameObject.SetActive(true);
			Coin coin = trans.GetComponent<Coin>();
			coin.SetData(assign_num[i]);

			// Coins are spread 72 degrees apart around the vertical axis, starting from the
			// character's forward direction.
			Vector3 new_dir = Quaternion.AngleAxis(360 / 5f * i, Vector3.up) * dir;//依次瞬时指向短轴5个方向
			float radius = 8f;
			Vector3 target = pos + radius * new_dir; //最终坐标
			// The landing height is fixed whatever the drop point's height.
			target.y = 1.5f;

			trans.position = pos;

			coin.PlayerBezierMove(pos, target);

			coinList.Add(coin);
		}
	}

	public void RecycleCoin(Coin coin)
	{
		coinList.Remove(coin);
		pool.Despawn(coin.transform);
	}

	public void RecycleAllCoin()
	{
		while (coinList.Count > 0)
		{
			// Null entries are removed directly; live coins go through their own Recycle.
			if (coinList[0] != null)
			{
				coinList[0].Recycle();
			}
			else
			{
				coinList.RemoveAt(0);
			}
		}
		coinList.Clear();
	}
	
	public int GetMissCoinCount()
	{
		return coinList.Count + autoRecycleCoinCount;
	}
}
