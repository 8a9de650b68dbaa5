/*
 * Awake starts an OTimer of Duration that calls whatever onFinish holds when it fires, so
 * assignments made after Awake still count.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour
{
	public ParticleSystem particleSystem;
	public int Duration;
	public bool isPlay;
	public OnBack onFinish;
	
	private void Awake()
	{
		this.isPlay = true;
		OTimer.AddTimer(MonoMainScene.mono, this.Duration, delegate (object obj)
		{
			if (this.onFinish != null)
			{
				this.onFinish.Invoke();
			}
		});
	}
}
