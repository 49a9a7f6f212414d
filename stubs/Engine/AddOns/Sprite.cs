// Stand-in for the 2D sprite toolkit: sprite collections (names and pixel sizes), sprites that show
// one named sprite with a colour and a scale (their drawn size feeds Renderer.bounds), and the frame
// animator (clips of sprite frames at an fps, event frames, completion of clips that do not loop).
using System;
using UnityEngine;

/// <summary>One sprite of a collection: its name and its size in pixels.</summary>
[Serializable]
public class tk2dSpriteDefinition
{
    public string name = string.Empty;
    public Vector2 size = new Vector2(64f, 64f);
}

/// <summary>A sprite collection asset: the sprites a tk2dSprite can show, by name.</summary>
public class tk2dSpriteCollectionData : UnityEngine.Object
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    /// <summary>A collection of the given sprite names, each 64x64 pixels.</summary>
    public tk2dSpriteCollectionData(string[] names)
    {
        spriteDefinitions = Array.ConvertAll(names, n => new tk2dSpriteDefinition { name = n });
    }

    internal int IndexOf(string spriteName)
    {
        return spriteDefinitions == null ? -1 : Array.FindIndex(spriteDefinitions, d => d != null && d.name == spriteName);
    }
    internal tk2dSpriteDefinition Get(int id)
    {
        return spriteDefinitions != null && id >= 0 && id < spriteDefinitions.Length ? spriteDefinitions[id] : null;
    }
}

[RequireComponent(typeof(Renderer))]
public class tk2dSprite : MonoBehaviour, ISized
{
    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] int _spriteId;
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;

    public tk2dSpriteCollectionData Collection { set { collection = value; } }
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { set { _scale = value; } }

    /// <summary>Shows the named sprite; false (and the current sprite kept) when the collection has no such name.</summary>
    public bool SetSprite(string spriteName)
    {
        int id = collection == null ? -1 : collection.IndexOf(spriteName);
        if (id < 0) return false;
        _spriteId = id;
        return true;
    }

    /// <summary>The definition of the sprite shown (null without a collection).</summary>
    public tk2dSpriteDefinition GetCurrentSpriteDef() { return collection == null ? null : collection.Get(_spriteId); }

    /// <summary>Local bounds: centred on the object, the sprite's size times scale.</summary>
    public Bounds GetUntrimmedBounds() { return new Bounds(Vector3.zero, LocalSize); }

    Vector3 LocalSize
    {
        get
        {
            var def = GetCurrentSpriteDef();
            if (def == null) return Vector3.zero;
            return new Vector3(Mathf.Abs(def.size.x * _scale.x), Mathf.Abs(def.size.y * _scale.y), 0f);
        }
    }
    Vector3 ISized.LocalSize { get { return LocalSize; } }
}

public enum tk2dSpriteAnimationClipWrapMode { Loop, Once }

/// <summary>One frame of a clip: the sprite it shows and an optional event text.</summary>
[Serializable]
public class tk2dSpriteAnimationFrame
{
    public string spriteName = string.Empty;
    public string eventInfo = string.Empty;
    /// <summary>A frame with event text triggers AnimationEventTriggered when reached.</summary>
    public bool triggerEvent { get { return !string.IsNullOrEmpty(eventInfo); } }
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name = string.Empty;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    /// <summary>Frames per second; 0 or less plays at 30.</summary>
    public float fps = 30f;
    public tk2dSpriteAnimationClipWrapMode wrapMode = tk2dSpriteAnimationClipWrapMode.Loop;

    public tk2dSpriteAnimationFrame GetFrame(int frame) { return frames[frame]; }
}

/// <summary>A library asset of clips, shared by the animators that use it.</summary>
public class tk2dSpriteAnimation : UnityEngine.Object
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    internal tk2dSpriteAnimationClip GetClipByName(string clipName)
    {
        return clips == null ? null : Array.Find(clips, c => c != null && c.name == clipName);
    }
}

/// <summary>
/// Plays clips of frames on the tk2dSprite of its object. Each LateUpdate advances the playing clip
/// at its fps: every frame reached shows its sprite (when the collection has it) and, when it has
/// event text, calls AnimationEventTriggered once (frame 0 on the first update after Play). A clip
/// that does not loop stops after its last frame and calls AnimationCompleted; looping clips wrap.
/// </summary>
[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    /// <summary>Plays the default clip at Start.</summary>
    public bool playAutomatically;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    tk2dSprite sprite;
    tk2dSpriteAnimationClip currentClip;
    bool playing;
    float clipTime;
    int reached;      // frames reached since Play (-1: none yet)
    int generation;   // bumped by Play/Stop so a callback that changes the state ends the update

    public tk2dSprite Sprite { get { if (sprite == null) sprite = GetComponent<tk2dSprite>(); return sprite; } }
    public tk2dSpriteAnimationClip DefaultClip
    {
        get { return Library != null && Library.clips != null && Library.clips.Length > 0 ? Library.clips[0] : null; }
    }

    void Start()
    {
        if (playAutomatically && !playing) Play(DefaultClip);
    }

    public void Play() { Play(currentClip ?? DefaultClip); }

    public void Play(string name)
    {
        var clip = Library == null ? null : Library.GetClipByName(name);
        if (clip == null) { Debug.LogWarning("tk2dSpriteAnimator " + this.name + ": no clip named " + name); return; }
        Play(clip);
    }

    /// <summary>Starts the clip from frame 0 (restarting it if it is already playing).</summary>
    public void Play(tk2dSpriteAnimationClip clip)
    {
        if (clip == null) return;
        currentClip = clip;
        playing = true;
        clipTime = 0f;
        reached = -1;
        generation++;
        ShowFrame(clip, 0);
    }

    public bool IsPlaying(string name) { return playing && currentClip != null && currentClip.name == name; }

    public void Stop() { playing = false; generation++; }

    public void StopAndResetFrame()
    {
        if (currentClip != null) ShowFrame(currentClip, 0);
        Stop();
    }

    public virtual void LateUpdate() { UpdateAnimation(Time.deltaTime); }

    public void UpdateAnimation(float deltaTime)
    {
        if (!playing || currentClip == null) return;
        var clip = currentClip;
        int gen = generation;
        int count = clip.frames == null ? 0 : clip.frames.Length;
        clipTime += deltaTime;
        float fps = clip.fps > 0f ? clip.fps : 30f;
        int target = Math.Max(0, Mathf.FloorToInt(clipTime * fps + 1e-4f));
        if (count == 0) target = 0;
        for (int k = reached + 1; k <= target; k++)
        {
            if (k >= count && clip.wrapMode == tk2dSpriteAnimationClipWrapMode.Once)
            {
                Stop();
                if (AnimationCompleted != null) AnimationCompleted(this, clip);
                return;
            }
            if (count == 0) return;
            reached = k;
            int index = k % count;
            ShowFrame(clip, index);
            if (clip.frames[index] != null && clip.frames[index].triggerEvent && AnimationEventTriggered != null)
            {
                AnimationEventTriggered(this, clip, index);
                if (gen != generation) return;
            }
        }
    }

    void ShowFrame(tk2dSpriteAnimationClip clip, int index)
    {
        if (clip.frames == null || index >= clip.frames.Length || clip.frames[index] == null) return;
        var s = Sprite;
        if (s != null && !string.IsNullOrEmpty(clip.frames[index].spriteName)) s.SetSprite(clip.frames[index].spriteName);
    }
}
