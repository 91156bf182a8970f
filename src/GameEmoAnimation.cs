using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Very simple sprite animation. Attach to a sprite and give it a common prefix, such as "idle".
/// All sprites with names starting with that prefix will be used, sorted alphabetically.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
[AddComponentMenu("NGUI/UI/GameEmoAnimation")]
public class GameEmoAnimation : MonoBehaviour
{
	public int mFPS = 30;
	public bool mLoop = true;
	public string mPrefix = "";
	
	/// <summary>
	/// Receives seatPos, so one handler can serve every seat.
	/// </summary>
	public delegate void AnimationDone(int index);
	
	public AnimationDone animationDone;
	public int frameCount = 0;
	/// <summary>
	/// Counts frame steps across loops. At 30 fps, 70 steps take about 2.3 seconds.
	/// </summary>
	public int mMaxFrame = 70;
	public int seatPos = -1;
	
	void Start ()
	{
		RebuildSpriteList();
	}

	int mIndex = 0;
	float mDelta = 0f;
	UISprite mSprite;
	bool mActive = true;
	List<string> mSpriteNames = new List<string>();

	/// <summary>
	/// Number of frames in the animation.
	/// </summary>
	public int frames { get { return mSpriteNames.Count; } }

	/// <summary>
	/// Animation framerate.
	/// </summary>
	public int framesPerSecond { get { return mFPS; } set { mFPS = value;} }

	/// <summary>
	/// Set the name prefix used to filter sprites from the atlas.
	/// </summary>
	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }

	/// <summary>
	/// Is the animation looping?
	/// </summary>
	public bool loop { get { return mLoop; } set { mLoop = value; } }
	
	public bool isPlaying { get { return mActive; } }

	void Update ()
	{
		// Animates only in play mode and only with at least two frames.
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / mFPS;
			if (rate < mDelta)
			{
				frameCount++;
				// Keeps the remainder of the elapsed time. At most one frame advances per Update.
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					// Without looping, playback stops at the wrap, and the last sprite stays
					// shown.
					mActive = mLoop;
				}

				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					mSprite.MakePixelPerfect();
				}
				// animationDone must be assigned before frameCount reaches mMaxFrame.
				if (frameCount >= mMaxFrame)
				{
					animationDone(seatPos);
				}
			}
		}
	}

	/// <summary>
	/// Rebuild the sprite list after changing the sprite name.
	/// </summary>

	void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();

		if (mSprite != null && mSprite.atlas != null)
		{
			List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;

			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UIAtlas.Sprite sprite = sprites[i];

				// An empty prefix takes every sprite in the atlas.
				if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			// Ordinal-like order puts "idle10" before "idle2", so frame numbers need equal width.
			mSpriteNames.Sort();
		}
	}

	/// <summary>
	/// Reset the animation to the beginning.
	/// </summary>

	public void Reset ()
	{
		mActive = true;
		mIndex = 0;
	}
}
