/*
 * Draws a rainbow trail from a fixed pool of 18 small particle views and a six-band rainbow strip.
 * SetAcc stores an acceleration value that Update reads on each call. Its size sets the strip's
 * length, its sign sets which side the strip is on, and it also becomes the speed of newly spawned
 * particles. Each Update resizes the strip, launches a column of six particles when at least six
 * are free, and moves every active particle along a parabola. Particles move from the free list to
 * the active list, and they go back when their fade-out animation completes.
 */
using UnityEngine;
using UniLib;
using System.Collections.Generic;

public class ArcParticleNyan : ArcParticle
{
    /// <summary>
    /// The base gets a fixed 1x1 rect, while the rainbow strip is built from the rect argument.
    /// </summary>
    public ArcParticleNyan(IntRect rect) : base (new IntRect(1, 1, 1, 1))
    {
        // Six rows times three columns; because spawning takes six at a time, at most three
        // columns can be in flight at once.
        for (int i = 0; i < 6 * 3; i++)
        {
            NyanParticle particle = new NyanParticle(new IntRect(0, 0, (int)(1f * Layout.normalMultiplier), (int)(1f * Layout.normalMultiplier)));
            this.AddSubView(particle);
            particle.Z += 0.08f;
            free.Add(particle);
        }

        rainbow = new UIView(rect, "Rainbow");
        // One texel wide and six high, so row i of the strip shows GetColor(i).
        UniLib.Texture t = new UniLib.Texture(1, 6);
        Color32[] a = new Color32[6];

        for(int i = 0; i<6; i++)
        {
            a[i] = GetColor(i);
        }

        t.SetPixels(a);

        rainbow.SharedMaterialComponent = null;
        rainbow.MaterialComponent = Main.res.GetMaterial("UI-Transparent");
        rainbow.SetTexture(t.GetTexture2D(), false);
        this.AddSubView(rainbow);
        rainbow.Z += 0.08f;
    }

    /// <summary>
    /// Maps rows 0 to 5 to six fixed colours; any other row logs an error and returns fully
    /// transparent black.
    /// </summary>
    Color32 GetColor(int y)
    {
        if (y == 0)
        {
            return new Color32(255, 0, 0, 255);
        }
        else if (y == 1)
        {
            return new Color32(255, 155, 0, 255);
        }
        else if (y == 2)
        {
            return new Color32(255, 255, 0, 255);
        }
        else if (y == 3)
        {
            return new Color32(55, 253, 255, 255);
        }
        else if (y == 4)
        {
            return new Color32(0, 155, 255, 255);
        }
        else if (y == 5)
        {
            return new Color32(110, 50, 255, 255);
        }

        Debug.LogError("Unrecognized height: " + y);
        return new Color32(0, 0, 0, 0);
    }

    private List<NyanParticle> active = new List<NyanParticle>();
    private List<NyanParticle> free = new List<NyanParticle>();

    /// <summary>
    /// Current strip length in pixels; it decays every frame unless refreshed by a large enough
    /// acceleration.
    /// </summary>
    private float rainbowCurrentSize = 0.0f;
    /// <summary>
    /// Last value passed to SetAcc; it is used until the next call.
    /// </summary>
    private float paddleAccelerate = 0.0f;
    bool papaIsPlus;
    UIView rainbow;

    public float speed = 60.0f;

    public void SetAcc(float acc)
    {
        paddleAccelerate = acc;
    }

    public override void Update()
    {
        base.Update();

        RainbowUpdate();

        // ParticleCreation removes six entries from free without checking, so it may only run when
        // at least six are available.
        if (free.Count > 5)
        {
            ParticleCreation();
        }

        ParticleUpdate();
    }

    /// <summary>
    /// Parabolic drop: for x = 20 and coeff = 2, returns 400 / 20 = 20 pixels; no drop when
    /// coeff is 0.
    /// </summary>
    public int ParabolicDrop(float x, float coeff)
    {
        if (coeff == 0.0f)
            return 0;
        // Because x is squared, the sign of the result follows coeff, so a negative speed yields a
        // negative drop; the int cast truncates toward zero.
        return (int)((x * x) / (coeff*10.0f));
    }

    void RainbowUpdate()
    {
        // The length is only refreshed above the threshold; for example, with a threshold T and
        // acceleration T+30 it becomes 30, capped at 50 times normalMultiplier.
        if (Mathf.Abs(paddleAccelerate) > _g.neededPaddleAccelerateForCurve)
        {
            rainbowCurrentSize = Mathf.Abs(paddleAccelerate) - _g.neededPaddleAccelerateForCurve;
            rainbowCurrentSize = (int)Mathf.Min(50f * Layout.normalMultiplier, rainbowCurrentSize);
        }        

        rainbowCurrentSize = Mathf.Abs(rainbowCurrentSize);
        // Decays by 50 times normalMultiplier per second, so with a multiplier of 1 a full
        // 50-pixel strip vanishes in one second if not refreshed.
        rainbowCurrentSize -= 50f * Layout.normalMultiplier * Time.deltaTime;
        rainbowCurrentSize = Mathf.Max(0.0f, rainbowCurrentSize);

        float multiplyer = 1.0f;
        // Negative acceleration flips the trail to the negative side.
        if (paddleAccelerate < 0.0f)
        {
            multiplyer = -1.0f;
        }

        rainbow.SizeInPixels = new IntVector2(multiplyer * rainbowCurrentSize, rainbow.SizeInPixels.y);
        // Shifts the strip by its own signed width so its far end sits at the local origin; a
        // width of 30 puts it at x = -30 and a width of -30 at x = 30.
        rainbow.LocalPositionInPixels = new IntVector2(-rainbow.SizeInPixels.x, 0);
    }

    /// <summary>
    /// Pooled particle carrying its per-flight state, reset in ParticleCreation.
    /// </summary>
    class NyanParticle : UIView
    {

        public NyanParticle(IntRect rect) : base (rect) { }

        /// <summary>
        /// Colour at spawn, kept so the fade can target the same RGB with zero alpha.
        /// </summary>
        public Color32 color_set;
        public bool fadeOut;
        /// <summary>
        /// Row index 0 to 5, scaled by normalMultiplier into a vertical offset.
        /// </summary>
        public int positionY;
        public float time;
        public float randCoeff;
        /// <summary>
        /// Used both as the delay before fading and as the fade duration.
        /// </summary>
        public float timeToDie;
        /// <summary>
        /// Acceleration at spawn; it drives both horizontal travel and drop.
        /// </summary>
        public float speed;
        public int positionX;
    }

    void ParticleCreation()
    {
        for (int i = 0; i < 6; i++)
        {
            NyanParticle particle = free[0];
            free.RemoveAt(0);
            active.Add(particle);

            if (Mathf.Abs(paddleAccelerate) > _g.neededPaddleAccelerateForCurve)
            {
                particle.color_set = GetColor(i);
                particle.Color = particle.color_set;
            }
            else
            {
                particle.color_set = new Color32(255, 255, 255, 128);
                particle.Color = particle.color_set;
            }

            particle.positionY = i;
            particle.fadeOut = false;
            particle.time = 0.0f;
            // A particle stays active for 0.2 to 0.4 seconds in total: the wait plus a fade of
            // equal length.
            particle.timeToDie = UnityEngine.Random.Range(0.1f, 0.2f);
            particle.randCoeff = 1.0f;
            particle.speed = paddleAccelerate;
            // The sum equals the strip's signed width; ParticleUpdate negates it, so with a width
            // of 30 the particle starts at x = -30, the strip's far end.
            particle.positionX = rainbow.LocalPositionInPixels.x + rainbow.SizeInPixels.x * 2; 
        }
    }

    void ParticleUpdate()
    {
        for (int i = 0; i < active.Count; i++)
        {
            NyanParticle particle = active[i];
            particle.time += Time.deltaTime;

            // fadeOut keeps the fade from being restarted every frame while the particle stays in
            // the active list until its animation callback runs.
            if (particle.time > particle.timeToDie && particle.fadeOut == false)
            {
                particle.fadeOut = true;
                Color32 color = particle.color_set;
                color.a = 0;
                particle.PropertyAnimation(particle.timeToDie, color, EaseType.linear, delegate ()
                {
                    active.Remove(particle);
                    free.Add(particle);
                });
            }

            // Drop equals time squared times speed over 10. For example, speed 200 at t = 0.4
            // gives time_to_calc 80, x = -(80 + positionX) and a drop of 6400/2000 = 3 pixels plus
            // the row offset.
            float time_to_calc = particle.time * particle.speed;
            particle.LocalPositionInPixels = new IntVector2(-(int)(time_to_calc + particle.positionX), (int)(ParabolicDrop(time_to_calc, particle.speed) + particle.positionY * Layout.normalMultiplier));
        }
    }
}
