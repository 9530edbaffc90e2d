// Stand-in for the ClockStone Audio Toolkit's AudioController. The device has no sound: it keeps
// what is playing and the volume of each category. Music ids (BGM_*) are in the category "BGMs" and
// play until stopped or until other music starts; the rest are "Effects" that end after a short
// time. A category at volume 0 still records what is played.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;

public static class AudioController
{
	/// <summary>How long an effect plays, in seconds of game time.</summary>
	public const float EffectLength = 1f;

	static readonly List<AudioObject> playing = new List<AudioObject>();
	static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

	static AudioController()
	{
		Engine.OnReset(() => { playing.Clear(); categoryVolumes.Clear(); });
	}

	/// <summary>The ids playing now, oldest first (for tests and the host).</summary>
	public static IList<string> Playing
	{
		get { return playing.Where(a => a.IsPlaying()).Select(a => a.audioID).ToList().AsReadOnly(); }
	}

	/// <summary>The volume set for the category, 1 when none was set.</summary>
	public static float GetCategoryVolume(string name)
	{
		float v;
		return categoryVolumes.TryGetValue(name, out v) ? v : 1f;
	}

	public static AudioObject Play(string audioID)
	{
		bool music = audioID.StartsWith("BGM_");
		playing.RemoveAll(a => !a.IsPlaying() || (music && a.category == "BGMs"));
		AudioObject audio = new AudioObject(audioID, music ? "BGMs" : "Effects", music ? float.PositiveInfinity : Time.time + EffectLength);
		playing.Add(audio);
		return audio;
	}

	/// <summary>Stops every sound of the id; true if one was playing.</summary>
	public static bool Stop(string audioID)
	{
		bool wasPlaying = IsPlaying(audioID);
		playing.RemoveAll(a => a.audioID == audioID);
		return wasPlaying;
	}

	public static bool IsPlaying(string audioID)
	{
		return playing.Any(a => a.audioID == audioID && a.IsPlaying());
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		categoryVolumes[name] = volume;
	}
}

/// <summary>One sound being played.</summary>
public class AudioObject
{
	readonly float endTime;

	internal AudioObject(string audioID, string category, float endTime)
	{
		this.audioID = audioID;
		this.category = category;
		this.endTime = endTime;
	}

	internal string audioID { get; private set; }
	internal string category { get; private set; }

	internal bool IsPlaying()
	{
		return Time.time < endTime;
	}
}
