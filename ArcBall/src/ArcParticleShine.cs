/*
 * Sparkles over a rect using a pool holding one pixel view per unit of rect width. Update launches
 * at most one pooled view every 0.1 seconds at a random spot inside the rect. The view fades in
 * for 0.3 seconds, fades out for 0.3 seconds, and then returns to the pool.
 */
using UnityEngine;
using UniLib;
using System.Collections.Generic;

public class ArcParticleShine : ArcParticle
{
    float lastTime = 0.0f;

    public ArcParticleShine(IntRect rect) : base(rect)
    {
        for(int i = 0; i<rect.width; i++)
        {
            UIView particle = new UIView(new IntRect(0, 0, (int)(1f * Layout.normalMultiplier), (int)(1f * Layout.normalMultiplier)));
            particle.Color = new Color32(255, 255, 255, 0);
            this.AddSubView(particle);
            free.Add(particle);
        }
    }

    public override void Update()
    {
        base.Update();

        lastTime += Time.deltaTime;

        if (free.Count != 0 && lastTime > 0.1f)
        {
            // Subtracting the interval rather than zeroing lastTime keeps the launch rate steady
            // across uneven frames.
            lastTime -= 0.1f; 

            UIView particle = free[0];
            free.RemoveAt(0);

            // The integer Random.Range excludes its maximum, so the spot lies within the rect
            // before being shifted back by one particle size.
            particle.LocalPositionInPixels = new IntVector2(UnityEngine.Random.Range(rect.x, rect.x + rect.width) - (int)(1f * Layout.normalMultiplier), UnityEngine.Random.Range(rect.y, rect.y + rect.height) - (int)(1f * Layout.normalMultiplier));
            particle.PropertyAnimation(0.3f, new Color32(255, 255, 255, 255), EaseType.linear, delegate()
                {
                    particle.PropertyAnimation(0.3f, new Color32(255, 255, 255, 0), EaseType.linear, delegate()
                    {
                        free.Add(particle);
                    });
                });
        }
    }

    private List<UIView> free = new List<UIView>();
}
