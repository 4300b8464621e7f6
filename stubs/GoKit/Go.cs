// Stand-in for the GoKit tweening plug-in (not here): a tween sets its end values on the target Transform at once
// (position or localPosition; a relative value is added).
using System.Collections.Generic;
using UnityEngine;

public enum EaseType
{
	Linear,
	SineInOut,
	ElasticInOut
}

public static class Go
{
	public static EaseType defaultEaseType = EaseType.Linear;

	/// <summary>
	/// Here the duration and ease type are ignored, and only a Transform target changes; GoKit
	/// animates the given properties of any target over the duration.
	/// </summary>
	public static Tween to(object target, float duration, TweenConfig config)
	{
		Transform transform = target as Transform;
		if (transform != null && config != null)
		{
			foreach (TweenConfig.Property p in config.properties)
			{
				if (p.local)
					transform.localPosition = p.relative ? transform.localPosition + p.value : p.value;
				else
					transform.position = p.relative ? transform.position + p.value : p.value;
			}
		}
		return new Tween(target, duration, config);
	}
}

public class Tween
{
	public readonly object target;
	public readonly float duration;
	public readonly TweenConfig config;

	public Tween(object target, float duration, TweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}
}

public class TweenConfig
{
	internal struct Property
	{
		public bool local;
		public Vector3 value;
		public bool relative;
	}

	internal readonly List<Property> properties = new List<Property>();

	public TweenConfig()
	{
	}

	public TweenConfig localPosition(Vector3 endValue, bool isRelative)
	{
		properties.Add(new Property { local = true, value = endValue, relative = isRelative });
		return this;
	}

	public TweenConfig position(Vector3 endValue, bool isRelative)
	{
		properties.Add(new Property { local = false, value = endValue, relative = isRelative });
		return this;
	}
}
