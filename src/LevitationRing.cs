/*
 * Sets the brightness of the ring's particle effect from a count of power levels. Once the count
 * reaches the maximum of 8, it powers up the levitation zone found among its children.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class LevitationRing : UnityEngine.MonoBehaviour
{
    private int maxLevels;
    public Transform beamPoint;
    
    public LevitationRing()
    {
        maxLevels = 8;
    }
    
    public virtual void Start()
    {
        // Falls back to a child named BeamPoint when none is assigned; MissionStart ends a
        // completed trail at this point.
        if (beamPoint == null)
            beamPoint = transform.Find("BeamPoint");
    }
    
    public virtual void SetPowerLevel(int levels)
    {
        // The float cast avoids integer division; e.g. 4 levels give 0.4 + 0.5 × 0.6 = 0.7, 0
        // levels give 0.4, and 8 or more levels reach 1 or exceed it before the clamp.
        float alpha = 0.4f + (float)levels / maxLevels * 0.6f;
        if (alpha > 1)
            alpha = 1;
        if (levels >= maxLevels)
        {
            print("Maximum power!");
            LevitationZone zone = ((LevitationZone)(GetComponentInChildren(typeof(LevitationZone))));
            zone.PowerUp();
        }
        ParticleAnimator ringParticle = ((ParticleAnimator)(GetComponentInChildren(typeof(ParticleAnimator))));
        Color[] light = ringParticle.colorAnimation;
        // The five colour keys fade each particle in to full and back out over its life, all
        // scaled by alpha.
        light[0] = new Color(1, 1, 1, 0 * alpha);
        light[1] = new Color(1, 1, 1, 0.75f * alpha);
        light[2] = new Color(1, 1, 1, 1 * alpha);
        light[3] = new Color(1, 1, 1, 0.75f * alpha);
        light[4] = new Color(1, 1, 1, 0 * alpha);
        ringParticle.colorAnimation = light;
    }
    
    public virtual void Main()
    {
    }
}
