/*
 * Stand-in for the Unity engine's built-in components that the scripts use: Renderer (bounds,
 * sortingOrder), 2D colliders (an enabled flag and a box used for touch picking and overlap),
 * TextMesh, AudioSource and AudioClip (they record what plays), Texture2D and Camera. Nothing is
 * drawn or heard.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		/// <summary>Unscaled size of the drawn art; bounds scale it by the transform.</summary>
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger = true;
		public Vector2 offset;
		/// <summary>Box covered by the collider, before the transform's scale.</summary>
		public Vector2 size = new Vector2(1, 1);

		internal bool Overlaps(Collider2D other)
		{
			Vector3 a = transform.position + (Vector3)offset, b = other.transform.position + (Vector3)other.offset;
			Vector3 sa = transform.lossyScale, sb = other.transform.lossyScale;
			return Math.Abs(a.x - b.x) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(other.size.x * sb.x)
				&& Math.Abs(a.y - b.y) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(other.size.y * sb.y);
		}
	}

	public class BoxCollider2D : Collider2D { }
	public class PolygonCollider2D : Collider2D { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public bool paused { get; private set; }
		/// <summary>Every clip this source was asked to play, in order.</summary>
		public readonly List<string> played = new List<string>();

		public void Play() { isPlaying = true; paused = false; played.Add(clip == null ? "" : clip.name); }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { if (isPlaying) paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot == null ? "" : oneShot.name); }
	}

	public class Texture2D : Object
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				return Engine.All.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}
	}
}
