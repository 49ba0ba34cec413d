/*
 * Countdown helper: Set or SetFrame stores an end point as the current time or frame plus the
 * delay. Over or FrameOver then report when that point is reached and clear set. The nested
 * structs pick random pool entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

//project utils

[Serializable]
public class Timer
{
	float _time;
	int _frame;

	[HideInInspector] public bool set;
	public float time;
	public int frame;

	public Timer()
	{
		time = 0;
		frame = 0;
	}

	public Timer(float timeDelayed, int frameDelayed = 0)
	{
		time = timeDelayed;
		frame = frameDelayed;
	}

	public bool Over
	{
		get
		{
			// _time starts at 0, so Over is true before Set is first called.
			if (Time.time >= _time)
			{
				set = false;
				return true;
			}

			return false;
		}
	}

	public bool FrameOver
	{
		get
		{
			if (Time.frameCount >= _frame)
			{
				set = false;
				return true;
			}

			return false;
		}
	}

	public float RealTime
	{
		get { return _time - Time.time; }
	}

	public int secs
	{
		get { return (int) time; }
	}

	public int frames
	{
		get { return _frame - Time.frameCount; }
	}

	public void Set()
	{
		_time = Time.time + time;
		set = true;
	}

	public void Set(float time)
	{
		this.time = time;
		Set();
	}

	public void SetFrame()
	{
		_frame = Time.frameCount + frame;
	}

	public void SetFrame(int frame)
	{
		this.frame = frame;
		SetFrame();
	}

	[Serializable]
	public struct FloatRange
	{
		public float[] pool;

		public float Get()
		{
			// The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can
			// be chosen.
			return pool[Random.Range(0, pool.Length)];
		}
	}

	[Serializable]
	public struct IntRange
	{
		public int[] pool;

		public int Get()
		{
			return pool[Random.Range(0, pool.Length)];
		}
	}
}
