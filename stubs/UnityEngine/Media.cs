// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Audio, animation, renderers and particles as plain state;
// playing a sound writes one console line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		double playedAt;
		bool playing;
		public AudioClip clip;
		public bool mute, loop;
		public float volume = 1f;
		/// <summary>From Play until Stop, or until a non-looping clip's length has passed.</summary>
		public bool isPlaying { get { return playing && clip != null && (loop || Time.timeAsDouble <= playedAt + clip.length); } }

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			playedAt = Time.timeAsDouble;
			Console.WriteLine("[Audio] " + clip.name);
		}
		public void Stop() { playing = false; }
	}

	public class AnimationClip : Object
	{
	}

	/// <summary>Legacy animation: named clips.</summary>
	public class Animation : Behaviour
	{
		readonly List<KeyValuePair<string, AnimationClip>> clips = new List<KeyValuePair<string, AnimationClip>>();
		public AnimationClip clip;

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.RemoveAll(c => c.Key == newName);
			if (clip != null) clips.Add(new KeyValuePair<string, AnimationClip>(newName, clip));
		}
		public bool Play(string animation) { return clips.Find(c => c.Key == animation).Value != null; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class LineRenderer : Renderer
	{
		public readonly List<Vector3> positions = new List<Vector3>();
		public void SetVertexCount(int count)
		{
			while (positions.Count < count) positions.Add(Vector3.zero);
			if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	/// <summary>Particles as their start size and speed.</summary>
	public class ParticleSystem : Component
	{
		public float startSize = 1f, startSpeed = 5f;
	}
}
