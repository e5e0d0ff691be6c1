/*
 * Each frame adds timeScale divided by deltaTime, and every half second the mean of those rates is
 * published in fps; at 60 frames a second with timeScale 1, each frame adds 60 and fps reads 60.
 */
using UnityEngine;

public class FPS : SingletonGameObjectBase<FPS>
{
	public float fps{ get; private set;}
	public bool bEnable =true;
	private float accum = 0.0f;
	private int frames = 0;
	/// <summary>
	/// Starts at zero, so the first Update already publishes a value built from that single frame.
	/// </summary>
	private float timeleft = 0.0f;
	private float updateInterval = 0.5f;

	private void Update()
	{
		this.timeleft -= Time.deltaTime;
		this.accum += Time.timeScale / Time.deltaTime;
		this.frames++;

		if (this.timeleft > 0.0)
		{
			return;
		}
		fps = this.accum / this.frames;
		this.timeleft = this.updateInterval;
		this.accum = 0.0f;
		this.frames = 0;
	}

	public void Show(bool bShow)
	{
	}
}
