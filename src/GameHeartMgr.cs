/*
 * Keeps an estimate of the server clock: the last server timestamp plus the local time elapsed
 * since it arrived. CheckGameHeart requests a new timestamp before the first reply and whenever
 * the configured tick interval has passed, and it never sends two requests at once.
 */
using System;
using UnityEngine;

public class GameHeartMgr
{
	public GameHeartMgr()
	{
		// Until the first heartbeat returns, ServerTime is just the local clock.
		_serverTime = _lastUpdateTime = DateTime.Now;
		// Forces the first CheckGameHeart to send a request whatever the interval.
		_unloading = true;
	}

	public DateTime _serverTime;
	DateTime _lastUpdateTime;

	bool _loading;
	bool _unloading;
	static GameHeartMgr _instance = null;
	
	public static GameHeartMgr GetInstance()
	{
		if (_instance == null)
		{
			_instance = new GameHeartMgr();
		}
		
		return _instance;
	}
	
	public DateTime ServerTime
	{
		// Local elapsed time is added so the value keeps moving between heartbeats. For example,
		// server 12:00:00 received 30 seconds ago gives 12:00:30.
		get{ return _serverTime + LastUpdateSpan; }
	}
	
	TimeSpan LastUpdateSpan
	{
		get{ return DateTime.Now - _lastUpdateTime; }
	}
	
	public void CheckGameHeart()
	{
		// The elapsed time is compared in ticks (100 ns each), so LastGameHeart is read as a tick
		// count.
		if (_unloading || LastUpdateSpan.Ticks > Global.GetInstance().gameConfigData.LastGameHeart)
		{
			DoGameHeart();
		}
	}
	
	public void CheckRefresh()
	{
	}
	
	void DoGameHeart()
	{
		// An earlier request is still pending, so this call is dropped instead of queued.
		if (_loading)
			return;
		_loading = true;

		NetManager.GameHeart(MonoMainScene.mono, 
					(NetReceive receive) => {
						if (receive.isComplate)
						{
							// The timestamp and the local reference time are set together so
							// ServerTime stays consistent.
							_serverTime = Global.GetWebDate(receive.body["serverTime"].ToString());
							_lastUpdateTime = System.DateTime.Now;
						}

						// Both flags clear even on failure, so a failed first heartbeat is retried
						// only after the normal interval.
						_loading = false;
						_unloading = false;
					});
	}
}
