// Stand-in for the audio toolkit: sounds and music by name, nothing audible. Every call is logged;
// a sound counts as playing until its clip length (1 s) has passed in game time, and pausing keeps a
// sound's remaining time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One sound started by AudioController.Play.</summary>
public class AudioObject
{
    public readonly string audioID;
    public readonly float clipLength;
    internal float end;            // game time at which it ends (while not paused)
    internal float remaining = -1f; // remaining time while paused (-1: not paused)

    internal AudioObject(string id, float length)
    {
        audioID = id; clipLength = length;
        end = Time.time + length;
    }

    internal bool Done { get { return remaining < 0f && Time.time >= end; } }
}

public static class AudioController
{
    static readonly List<AudioObject> sounds = new List<AudioObject>();

    /// <summary>A fresh run: no sounds.</summary>
    public static void Reset() { sounds.Clear(); }

    public static AudioObject Play(string name) { return Play(name, 1f); }
    public static AudioObject Play(string name, float volume)
    {
        Engine.Log("sound: " + name);
        var o = new AudioObject(name, 1f);
        sounds.Add(o);
        return o;
    }

    public static bool IsPlaying(string name)
    {
        sounds.RemoveAll(s => s.Done);
        return sounds.Exists(s => s.audioID == name);
    }

    public static void Stop(string name)
    {
        Engine.Log("sound stop: " + name);
        sounds.RemoveAll(s => s.audioID == name);
    }

    public static void PlayMusic(string name)
    {
        Engine.Log("music: " + name);
    }

    public static void StopMusic() { StopMusic(0f); }
    public static void StopMusic(float fadeOut)
    {
        Engine.Log("music stop");
    }

    public static void PauseAll(float fadeOut)
    {
        Engine.Log("audio pause all");
        sounds.RemoveAll(s => s.Done);
        foreach (var s in sounds) if (s.remaining < 0f) s.remaining = s.end - Time.time;
    }

    public static void UnpauseAll(float fadeIn)
    {
        Engine.Log("audio unpause all");
        foreach (var s in sounds)
            if (s.remaining >= 0f) { s.end = Time.time + s.remaining; s.remaining = -1f; }
    }
}
