/*
 * Relays driving, trick, look, idle and pause commands to the child PandaAnimation and
 * ScooterAnimation so both rigs get matching values. Raw speed is normalized against
 * ScooterPhysicProperties.maxSpeed before it is shared. Inclination angles are negated for both
 * rigs. The post-office exit subscribes to the panda's OnPandaOnBike for one firing, fades the
 * exit layer, then re-raises the event to its own listeners. A static property holds the first
 * instance.
 */
using UnityEngine;

public class PandaAnimationManager : MonoBehaviour
{
    public static PandaAnimationManager pandaAnimationManager { get; private set; }
    void Awake()
    {
        // The first Awake wins. Destroy(this) removes only this component, not its GameObject. The
        // child lookups overwrite any references assigned in the inspector.
        if (pandaAnimationManager == null)
        {
            pandaAnimationManager = this;
            scooterAnimation = GetComponentInChildren<ScooterAnimation>();
            pandaAnimation = GetComponentInChildren<PandaAnimation>();
        }
        else
        {
            Destroy(this);
        }
    }
    void OnDestroy()
    {
        // The static property is cleared only by the registered instance, so destroying a
        // duplicate leaves it intact.
        if (pandaAnimationManager == this)
        {
            pandaAnimationManager = null;
        }
    }

    public delegate void PandaAnimationManagerEvent();
    public event PandaAnimationManagerEvent OnPandaOnBike;
    [SerializeField]private ScooterAnimation scooterAnimation;
    [SerializeField]private PandaAnimation pandaAnimation;

    public void GetOutOfPostofficeWithBox(Parcel parcel)
    {
        // The handler is subscribed before the clip starts so the got-on-bike callback cannot be
        // missed.
        pandaAnimation.OnPandaOnBike += HandleOnPandaOnBike;
        pandaAnimation.GetOutOfPostofficeWithBox(parcel);
    }

    public void GetOutOfPostofficeWithCard()
    {
        pandaAnimation.OnPandaOnBike += HandleOnPandaOnBike;
        pandaAnimation.GetOutOfPostofficeWithCard();
    }

    void HandleOnPandaOnBike()
    {
        // The handler unsubscribes itself first, so it runs only once for each exit.
        pandaAnimation.OnPandaOnBike -= HandleOnPandaOnBike;
        pandaAnimation.DecreaseWeightOfGetOnBikeAnimation(0.5f);
        if(OnPandaOnBike != null)
        {
            OnPandaOnBike();
        }
    }

    public void SetSpeed(float speed)
    {
        // For example, with a maxSpeed of 10, a speed of 5 gives 0.5, 15 clamps to 1 and a
        // negative speed clamps to 0.
        float relativeSpeed = Mathf.Clamp01(speed / ScooterPhysicProperties.maxSpeed);
        pandaAnimation.SetSpeed(relativeSpeed);
        scooterAnimation.SetSpeed(relativeSpeed);
    }

    public void PlayIdle()
    {
        pandaAnimation.SetSpeed(0);
        pandaAnimation.StartPlayIdleAnimation();
        scooterAnimation.SetSpeed(0);
    }

    public void StopPlayIdle()
    {
        pandaAnimation.StopPlayIdleAnimation();
    }

    public void RotateHandbar(float angle)
    {
        pandaAnimation.RotateHandbar(angle);
        scooterAnimation.RotateHandbar(angle);
    }

    public void InclineScooter(float angle)
    {
        pandaAnimation.InclineScooter(-angle);
        scooterAnimation.InclineScooter(-angle);
    }

    public void LeanPandaForward(float normalized01)
    {
        // Clamped here because PandaAnimation.LeanForward passes its value to the animator without
        // clamping.
        pandaAnimation.LeanForward(Mathf.Clamp01(normalized01));
    }

    public void LookAtTarget(Transform target)
    {
        pandaAnimation.LookAtTarget(target);
    }

    public void StopLooking()
    {
        pandaAnimation.StopLooking();
    }

    public void PrepareToJump()
    {
        pandaAnimation.PrepareToJump();
        scooterAnimation.PrepareTrick();
    }

    public void Jump()
    {
        pandaAnimation.Jump();
    }

    public void Trick1()
    {
        pandaAnimation.Trick1();
        scooterAnimation.Trick1();
    }

    public void Trick2()
    {
        pandaAnimation.Trick2();
        scooterAnimation.Trick2();
    }

    public void Trick3()
    {
        pandaAnimation.Trick3();
        scooterAnimation.Trick3();
    }

    public void LandAferJump()
    {
        // The scooter's landing is triggered before the panda's jump_end cross-fade.
        scooterAnimation.Land();
        pandaAnimation.LandAfterJump();
    }

    public void Bump()
    {
        pandaAnimation.Bump();
        scooterAnimation.Bump();
    }

    public void Resume()
    {
        pandaAnimation.Resume();
        scooterAnimation.Resume();
    }

    public void Pause()
    {
        pandaAnimation.Pause();
        scooterAnimation.Pause();
    }
}
