/*
 * Stand-in for the Unity engine's sound, GUI, mesh, line and particle parts, written from what the
 * scripts in src/ call; it is not the engine. There is no audio device or renderer: each sound
 * played writes a line, and GUI.draws holds the draws of the last OnGUI pass.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;

		/// <summary>Starts the clip from its beginning, even when it is already playing.</summary>
		public void Play()
		{
			Sound(clip);
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			Sound(clip);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Sound(clip);
		}

		static void Sound(AudioClip clip)
		{
			Console.WriteLine("sound: " + clip?.name);
		}
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static readonly List<(Rect position, Texture2D image, Color color)> draws = new List<(Rect, Texture2D, Color)>();

		public static void DrawTexture(Rect position, Texture2D image)
		{
			draws.Add((position, image, color));
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class LineRenderer : Component
	{
		public bool useWorldSpace;
		public Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count)
		{
			Array.Resize(ref positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}
}
