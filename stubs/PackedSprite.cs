// Stand-in for the sprite and text add-on bought for the engine (PackedSprite, SpriteText); no
// registry serves it. Written from the game's calls: a sprite plays one of its animations at a
// time, advancing with the frame time; one that does not loop stops at its last frame.
using UnityEngine;

public class SpriteAnim
{
	public int frameCount = 1;
	public float framerate = 15;
	public bool loop = true;

	internal float m_Position;

	public int GetCurPosition()
	{
		return (int)m_Position;
	}

	internal SpriteAnim Copy()
	{
		return (SpriteAnim)MemberwiseClone();
	}
}

public class PackedSprite : MonoBehaviour
{
	// World units.
	public float width = 1;
	public float height = 1;
	// The first one plays from the start.
	public SpriteAnim[] animations = new SpriteAnim[] { new SpriteAnim() };

	int m_CurAnim;
	bool m_Animating = true;

	public int CurAnimIndex
	{
		get { return m_CurAnim; }
	}

	public SpriteAnim GetCurAnim()
	{
		return animations[m_CurAnim];
	}

	public void PlayAnim(int index)
	{
		PlayAnim(index, 0);
	}

	public void PlayAnim(int index, int frame)
	{
		m_CurAnim = index;
		GetCurAnim().m_Position = frame;
		m_Animating = true;
	}

	public void SetFramerate(float fps)
	{
		GetCurAnim().framerate = fps;
	}

	public bool IsAnimating()
	{
		return m_Animating;
	}

	void Update()
	{
		if (!m_Animating)
			return;
		SpriteAnim anim = GetCurAnim();
		anim.m_Position += anim.framerate * Time.deltaTime;
		if (anim.m_Position >= anim.frameCount)
		{
			if (anim.loop)
			{
				anim.m_Position %= anim.frameCount;
			}
			else
			{
				anim.m_Position = anim.frameCount - 1;
				m_Animating = false;
			}
		}
	}

	// Each copy plays its own animations.
	internal override Component Clone()
	{
		PackedSprite copy = (PackedSprite)base.Clone();
		copy.animations = new SpriteAnim[animations.Length];
		for (int ii = 0; ii < animations.Length; ++ii)
		{
			copy.animations[ii] = animations[ii].Copy();
		}
		return copy;
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = "";
	public Color Color = Color.white;

	public void SetColor(Color c)
	{
		Color = c;
	}
}
