// Stands in for 2D Toolkit's sprite animation, written from the game's calls: tk2dAnimatedSprite (Fluffy, Pig: Play,
// Stop, animationEventDelegate called at a clip's event frames, frame.eventInfo such as "StartTheFire" or "blinkstart")
// and tk2dSpriteAnimator (MenuScript: Play, Stop). The host sets the clips (and, as the inspector's "play automatically",
// the clip to start with); frames advance by Time.deltaTime and fps.
using System;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
    public string eventInfo = "";
    public bool triggerEvent;
}

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }
    public string name;
    public float fps = 30;
    public tk2dSpriteAnimationFrame[] frames;
    public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
    public AnimationEventDelegate animationEventDelegate;
    public int clipId;
    public bool playAutomatically;
    public tk2dSpriteAnimationClip CurrentClip { get; private set; }
    bool playing;
    float clipTime;
    int reached, serial;

    public void Play(string name)
    {
        Stop();
        CurrentClip = Array.Find(clips, c => c != null && c.name == name);
        playing = CurrentClip != null;
    }

    void Start() { if (playAutomatically) Play(clips[clipId].name); }

    public void Stop()
    {
        CurrentClip = null;
        playing = false;
        clipTime = 0;
        reached = -1;
        serial++;
    }

    public void Update()
    {
        tk2dSpriteAnimationClip clip = CurrentClip;
        if (!playing || clip.frames == null || clip.frames.Length == 0) return;
        int n = clip.frames.Length, started = serial;
        bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
        clipTime += Time.deltaTime * clip.fps;
        int target = once ? Math.Min((int)clipTime, n - 1) : (int)clipTime;
        while (reached < target)
        {
            int index = ++reached % n;
            tk2dSpriteAnimationFrame frame = clip.frames[index];
            if (frame != null && frame.triggerEvent && animationEventDelegate != null)
            {
                animationEventDelegate(this, clip, frame, index);
                if (serial != started) return; // the delegate played or stopped a clip
            }
        }
        if (once && reached == n - 1) playing = false;
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string CurrentClipName { get; private set; }

    public void Play(string name) { CurrentClipName = name; }

    public void Stop() { CurrentClipName = null; }
}
