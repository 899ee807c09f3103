/*
 * Stand-in for the 2D Toolkit (tk2d) components: a sprite keeps its sprite id and colour, an
 * animator keeps which clip plays and whether it is paused, a text mesh keeps its text, and the
 * camera is a marker. Nothing is drawn.
 */
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Color color = Color.white;

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>Name of the clip last asked for; Play() without a name replays it.</summary>
	public string clipName = "default";
	public bool Playing { get; private set; }
	public bool Paused { get; private set; }
	public int playCount;

	public void Play() { Play(clipName); }
	public void Play(string name) { clipName = name; Playing = true; Paused = false; playCount++; }
	public void Pause() { Paused = true; }
	public void Resume() { Paused = false; }
	public void Stop() { Playing = false; Paused = false; }
	public bool IsPlaying(string name) { return Playing && clipName == name; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class tk2dCamera : MonoBehaviour { }
