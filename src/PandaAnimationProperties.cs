/*
 * Lazily created shared holder of fixed animation limits. PandaAnimation divides incoming handbar
 * and inclination angles by these maxima to map them to -1..1; for example, with 32, an angle of
 * 16 becomes 0.5.
 */
using UnityEngine;

public class PandaAnimationProperties
{
    private const float MAX_PEDAL_SPEED = 3f;
    private const float MAX_HANDBAR_ROTATION = 32f;
    private const float MAX_INCLINATION_ROTATION = 35f;

    private static PandaAnimationProperties instance;

    /// <summary>
    /// The instance is created on the first call and reused by every later call.
    /// </summary>
    public static PandaAnimationProperties GetInstance()
    {
        if (instance == null)
        {
            instance = new PandaAnimationProperties();
        }
        return instance;
    }

    public float maxPedalSpeed
    {
        get { return MAX_PEDAL_SPEED; }
    }

    public float maxHandbarRotation
    {
        get { return MAX_HANDBAR_ROTATION; }
    }

    public float maxInclinationRotation
    {
        get { return MAX_INCLINATION_ROTATION; }
    }
}
