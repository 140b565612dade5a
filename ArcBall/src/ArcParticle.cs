/*
 * Base particle view that keeps the given rect for subclasses while sizing itself 1x1; Update and
 * Stop are empty hooks.
 */
using UnityEngine;
using UniLib;

public class ArcParticle : UIView
{
    protected IntRect rect;

    public ArcParticle(IntRect rect) : base(new IntRect(1, 1, 1, 1))
    {
        this.rect = rect;
    }

    public virtual void Update()
    {

    }

    public virtual void Stop()
    {

    }

    public UIView AddParticle()
    {
        return null;
    }
}
