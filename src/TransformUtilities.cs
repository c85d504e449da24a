/*
 * SetLayer applies a layer to a transform and all its descendants; Nearest returns the closest
 * active component that passes the filter and lies strictly inside the radius, or null if none
 * does.
 */
using System;
using System.Linq;
using UnityEngine;

public static class TransformUtilities
{
	public static void SetLayer(Transform transform, int layer)
	{
		transform.gameObject.layer = layer;
		for (int i = 0; i < transform.childCount; i++)
			SetLayer(transform.GetChild(i), layer);
	}

	public static T Nearest<T>(Vector3 position, float radius, Func<T, bool> filter) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>()
			.Where(t => filter(t) && Vector3.Distance(t.transform.position, position) < radius)
			.MinBy(t => Vector3.Distance(t.transform.position, position));
	}
}
