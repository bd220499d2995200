// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays clips on the sprite beside it in game time,
// raising the frame events and the completion of each clip.
using System;
using UnityEngine;

[RequireComponent(typeof(tk2dBaseSprite))]
public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>
	/// Frames and rate given to a clip that the library does not hold: 0.5 s.
	/// </summary>
	internal const int DEFAULT_CLIP_FRAMES = 15;
	internal const float DEFAULT_CLIP_FPS = 30F;

	/// <summary>
	/// The clips of this animator (2D Toolkit keeps them in a library asset).
	/// </summary>
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	private tk2dBaseSprite mSprite;
	private tk2dSpriteAnimationClip mCurrentClip;
	private bool mPlaying;
	private float mClipTime;
	private int mLastFrame;

	public tk2dBaseSprite Sprite
	{
		get
		{
			if (mSprite == null)
			{
				mSprite = GetComponent<tk2dBaseSprite>();
			}
			return mSprite;
		}
	}

	/// <summary>
	/// A clip of the library by name; a name it lacks gets a blank clip of the default length.
	/// </summary>
	public tk2dSpriteAnimationClip GetClipByName(string clipName)
	{
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			if (clip.name == clipName)
			{
				return clip;
			}
		}
		var frames = new tk2dSpriteAnimationFrame[DEFAULT_CLIP_FRAMES];
		for (int i = 0; i < frames.Length; i++)
		{
			frames[i] = new tk2dSpriteAnimationFrame();
		}
		var defaultClip = new tk2dSpriteAnimationClip { name = clipName, frames = frames, fps = DEFAULT_CLIP_FPS };
		var newClips = new tk2dSpriteAnimationClip[clips.Length + 1];
		clips.CopyTo(newClips, 0);
		newClips[clips.Length] = defaultClip;
		clips = newClips;
		return defaultClip;
	}

	/// <summary>
	/// Plays the current clip again, or the first clip of the library.
	/// </summary>
	public void Play()
	{
		if (mCurrentClip != null)
		{
			Play(mCurrentClip);
		}
		else if (clips.Length > 0)
		{
			Play(clips[0]);
		}
	}

	public void Play(string clipName)
	{
		Play(GetClipByName(clipName));
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		mCurrentClip = clip;
		mClipTime = 0F;
		mLastFrame = -1;
		mPlaying = true;
		AdvanceFrames(0);
	}

	private void Update()
	{
		if (!mPlaying)
		{
			return;
		}
		mClipTime += Time.deltaTime;
		float length = mCurrentClip.frames.Length / mCurrentClip.fps;
		int frame = Mathf.Min((int)(mClipTime * mCurrentClip.fps), mCurrentClip.frames.Length - 1);
		tk2dSpriteAnimationClip clip = mCurrentClip;
		if (!AdvanceFrames(frame) || mClipTime < length)
		{
			return;
		}
		mPlaying = false;
		if (AnimationCompleted != null)
		{
			AnimationCompleted(this, clip);
		}
	}

	/// <summary>
	/// Shows the frames up to the given one and raises their events; false when an event handler
	/// played another clip meanwhile.
	/// </summary>
	private bool AdvanceFrames(int frame)
	{
		tk2dSpriteAnimationClip clip = mCurrentClip;
		while (mLastFrame < frame && mLastFrame < clip.frames.Length - 1)
		{
			mLastFrame++;
			tk2dSpriteAnimationFrame current = clip.frames[mLastFrame];
			if (current.spriteCollection != null)
			{
				Sprite.SetSprite(current.spriteCollection, current.spriteId);
			}
			if (!string.IsNullOrEmpty(current.eventInfo) && AnimationEventTriggered != null)
			{
				AnimationEventTriggered(this, clip, mLastFrame);
				if (clip != mCurrentClip)
				{
					return false;
				}
			}
		}
		return true;
	}
}
