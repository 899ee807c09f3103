/*
 * Stand-in for the EasyTouch input plug-in: the static touch and drag events the scripts subscribe
 * to, and a Gesture carrying the picked object. A touch picks the object under the finger only if
 * that object is active and one of its 2D colliders is enabled; otherwise pickedObject is null.
 * Tap and Drag are what the host calls to act as a finger, frame by frame.
 */
using System;
using System.Linq;
using UnityEngine;

public class Gesture
{
	public GameObject pickedObject;
	public int fingerIndex;
	/// <summary>Where the finger is, in world units.</summary>
	public Vector3 position;

	public Vector3 GetTouchToWorldPoint(Vector3 objectPosition)
	{
		return new Vector3(position.x, position.y, objectPosition.z);
	}
}

public static class EasyTouch
{
	public static event Action<Gesture> On_TouchStart, On_TouchDown, On_TouchUp, On_Drag, On_DragStart, On_DragEnd;

	static GameObject Pick(GameObject target)
	{
		return target != null && target.activeInHierarchy && target.GetComponents<Collider2D>().Any(c => c.enabled) ? target : null;
	}

	static Gesture At(GameObject target, Vector3 position)
	{
		return new Gesture { pickedObject = Pick(target), position = position };
	}

	/// <summary>Touch start and down in one frame, touch up in the next.</summary>
	public static void Tap(GameObject target)
	{
		Vector3 p = target == null ? Vector3.zero : target.transform.position;
		Engine.Step(() => { Gesture g = At(target, p); On_TouchStart?.Invoke(g); On_TouchDown?.Invoke(g); });
		Engine.Step(() => On_TouchUp?.Invoke(At(target, p)));
	}

	/// <summary>A vertical drag that starts on the target and moves dy world units over ten frames.</summary>
	public static void Drag(GameObject target, float dy)
	{
		Vector3 start = target == null ? Vector3.zero : target.transform.position;
		GameObject picked = Pick(target);
		Gesture g = new Gesture { pickedObject = picked, position = start };
		Engine.Step(() => { On_TouchStart?.Invoke(g); On_DragStart?.Invoke(g); });
		for (int i = 1; i <= 10; i++)
		{
			Vector3 p = start + new Vector3(0, dy * i / 10f, 0);
			Engine.Step(() => { g.position = p; On_Drag?.Invoke(g); });
		}
		Engine.Step(() => { On_DragEnd?.Invoke(g); On_TouchUp?.Invoke(g); });
	}
}
