// Stand-in for the EZ GUI kit (absent): sprites with named frame animations. The frame data lived
// in the art, which is absent, so an animation is known once it is played; the sprite keeps which
// one plays and on which frame it stands. Nothing is drawn.
using System;

/// <summary>One frame animation of a sprite.</summary>
[Serializable]
public class UVAnimation
{
    public string name;
    public int index;
}

public abstract class AutoSpriteBase : SpriteRoot
{
    public UVAnimation[] animations = new UVAnimation[0];
    protected UVAnimation curAnim;
    protected int curFrame;
    protected bool animating;

    public int CurAnimIndex => curAnim != null ? curAnim.index : -1;

    public UVAnimation GetCurAnim() => curAnim;

    /// <summary>The animation of that name, or null if the sprite has none.</summary>
    public UVAnimation GetAnim(string name)
    {
        foreach (UVAnimation anim in animations)
            if (anim.name == name)
                return anim;
        return null;
    }

    UVAnimation GetOrAdd(int index, string name)
    {
        foreach (UVAnimation anim in animations)
            if (name != null ? anim.name == name : anim.index == index)
                return anim;
        // Animations are named by their index in the art ("0", "1", ...) unless they have a name.
        if (name != null && !int.TryParse(name, out index))
        {
            index = 0;
            foreach (UVAnimation anim in animations)
                index = Math.Max(index, anim.index + 1);
        }
        UVAnimation added = new UVAnimation { index = index, name = name ?? index.ToString() };
        Array.Resize(ref animations, animations.Length + 1);
        animations[animations.Length - 1] = added;
        return added;
    }

    public void PlayAnim(int index) => Play(GetOrAdd(index, null), 0);

    public void PlayAnim(string name) => Play(GetOrAdd(0, name), 0);

    void Play(UVAnimation anim, int frame)
    {
        curAnim = anim;
        curFrame = frame;
        animating = true;
        UpdateUVs();
    }

    /// <summary>Shows state s of the sprite: its animation of that index.</summary>
    public virtual void SetState(int s) => PlayAnim(s);

    public void StopAnim()
    {
        animating = false;
    }

    /// <summary>Shows a frame of the current animation (the first animation if none plays).</summary>
    public void SetCurFrame(int frame)
    {
        if (curAnim == null)
            curAnim = GetOrAdd(0, null);
        curFrame = frame;
        UpdateUVs();
    }

    public void SetFrame(int frame) => SetCurFrame(frame);

    /// <summary>Shows a frame of the named animation and stops on it.</summary>
    public void SetFrame(string anim, int frame)
    {
        curAnim = GetOrAdd(0, anim);
        animating = false;
        SetCurFrame(frame);
    }

    public override void Copy(SpriteRoot s)
    {
        base.Copy(s);
        if (s is AutoSpriteBase a)
        {
            animations = Array.ConvertAll(a.animations, anim => new UVAnimation { name = anim.name, index = anim.index });
            curAnim = a.curAnim != null ? GetAnim(a.curAnim.name) : null;
            curFrame = a.curFrame;
        }
    }
}
