// Stand-in for GAF (GAF.Core, GAFInternal.Core): movie clips. There are no pictures; a clip has a
// frame count and a frame rate (scene-file fields), plays over scaled game time (frames are
// numbered from 1; it starts by itself and loops unless told otherwise) and calls the triggers
// added for a frame each time it reaches that frame.
using System;
using System.Collections.Generic;
using GAFInternal.Core;
using StandIn;
using UnityEngine;

namespace GAFInternal.Core
{
	/// <summary>What a frame trigger is given: the clip that reached the frame.</summary>
	public interface IGAFMovieClip
	{
		void play();
		void pause();
		void gotoAndPlay(uint frameNumber);
		uint getFramesCount();
		float duration();
		int addTrigger(Action<IGAFMovieClip> callback, uint frameNumber);
		void removeAllTriggers();
	}

	public abstract class GAFMovieClipInternal : MonoBehaviour, IGAFMovieClip
	{
		[SerializeField] uint frameCount = 30;
		[SerializeField] float frameRate = 30f;
		[SerializeField] bool playAutomatically = true;
		[SerializeField] bool loop = true;

		uint currentFrame = 1;
		bool playing;
		float frameTime;
		readonly Dictionary<uint, List<Action<IGAFMovieClip>>> triggers = new Dictionary<uint, List<Action<IGAFMovieClip>>>();
		int triggerCount;

		static readonly HashSet<GAFMovieClipInternal> enabledClips = new HashSet<GAFMovieClipInternal>();
		static bool hooked;

		static GAFMovieClipInternal()
		{
			Engine.OnReset(() => { enabledClips.Clear(); hooked = false; });
		}

		void OnEnable()
		{
			enabledClips.Add(this);
			if (hooked) return;
			hooked = true;
			Engine.LateFrame += StepAll;
		}

		void OnDisable() { enabledClips.Remove(this); }

		void Start()
		{
			if (playAutomatically) play();
		}

		public void play()
		{
			if (!loop && currentFrame >= frameCount) currentFrame = 1;
			playing = true;
		}

		public void pause() { playing = false; }

		public void gotoAndPlay(uint frameNumber)
		{
			currentFrame = Math.Max(1u, Math.Min(frameNumber, Math.Max(1u, frameCount)));
			frameTime = 0f;
			playing = true;
		}

		public uint getFramesCount() { return frameCount; }

		/// <summary>The play time of the whole clip, in seconds.</summary>
		public float duration() { return frameRate > 0f ? frameCount / frameRate : 0f; }

		public int addTrigger(Action<IGAFMovieClip> callback, uint frameNumber)
		{
			List<Action<IGAFMovieClip>> list;
			if (!triggers.TryGetValue(frameNumber, out list)) triggers[frameNumber] = list = new List<Action<IGAFMovieClip>>();
			list.Add(callback);
			return ++triggerCount;
		}

		public void removeAllTriggers() { triggers.Clear(); }

		static void StepAll()
		{
			float dt = Time.deltaTime;
			foreach (GAFMovieClipInternal clip in new List<GAFMovieClipInternal>(enabledClips))
				if (clip != null && clip.isActiveAndEnabled) clip.Step(dt);
		}

		/// <summary>Moves on one frame per 1/frameRate seconds; a clip that does not loop stops on its last frame.</summary>
		void Step(float dt)
		{
			if (!playing || frameRate <= 0f) return;
			frameTime += dt;
			float step = 1f / frameRate;
			while (frameTime >= step - 1e-6f && playing && isActiveAndEnabled)
			{
				frameTime -= step;
				if (currentFrame < frameCount) currentFrame++;
				else if (loop) currentFrame = 1;
				else
				{
					playing = false;
					break;
				}
				FireTriggers(currentFrame);
			}
		}

		void FireTriggers(uint frame)
		{
			List<Action<IGAFMovieClip>> list;
			if (!triggers.TryGetValue(frame, out list)) return;
			foreach (Action<IGAFMovieClip> callback in list.ToArray())
			{
				try { callback(this); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}

namespace GAF.Core
{
	public class GAFMovieClip : GAFMovieClipInternal
	{
	}

	/// <summary>A clip whose frames were baked into meshes; it plays the same way.</summary>
	public class GAFBakedMovieClip : GAFMovieClipInternal
	{
	}
}

namespace GAF.Runtime
{
	/// <summary>The runtime part of GAF; none of it is used here, the namespace is imported.</summary>
	public static class GAFRuntime
	{
	}
}
