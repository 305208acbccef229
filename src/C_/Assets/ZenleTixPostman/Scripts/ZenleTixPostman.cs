/*
 * Scene-wide hub for the panda character. A static property exposes the first instance, and
 * read-only properties expose its serialized references to other scripts. Its public methods drive
 * flow steps through other singletons: placing the panda at post-office points, filling the bag,
 * reloading parcels, attaching the camera, hiding or showing renderers, and resetting state and
 * physics. It also plays a ground particle burst that is detached from the panda and stopped one
 * second later.
 */
using UnityEngine;

public class ZenleTixPostman : MonoBehaviour {

    public static ZenleTixPostman zenleTixPostman { get; private set; }

	[SerializeField] private CameraInMap cameraInMap;
    /// <summary>
    /// The setter is empty, so assignments are ignored and the value comes only from the serialized
    /// field.
    /// </summary>
    public PandaSoundManager pandaSoundManager
	{ get { return _pandaSoundManager; } private set {} }
	[SerializeField] private PandaSoundManager _pandaSoundManager;

    public Transform pandaPosition
	{ get { return _pandaPosition; } private set {} }
	[SerializeField] private Transform _pandaPosition;

	public Transform pandaHeadPoint
	{ get { return _pandaHeadPoint; } private set {} }
	[SerializeField] private Transform _pandaHeadPoint;

	public Basket basket
	{ get { return _basket; } private set {} }
	[SerializeField] private Basket _basket;

	public Transform bikeGroundParticlePoint
	{ get { return _bikeGroundParticlePoint; } private set {} }
	[SerializeField] private Transform _bikeGroundParticlePoint;

	public Transform fieldShadowParticlePoint
	{ get { return _fieldShadowParticlePoint; } private set {} }
	[SerializeField] private Transform _fieldShadowParticlePoint;

	public ParticleSystem groundJumpParticle
	{ get { return _groundJumpParticle; } private set {} }
	[SerializeField] private ParticleSystem _groundJumpParticle;

	void Awake () 
    {
        if (zenleTixPostman == null)
        {
            zenleTixPostman = this;
        }
        else 
        {
            Destroy(this);
        }
	}
    void OnDestroy()
    {
        if (zenleTixPostman == this)
        {
            zenleTixPostman = null;
        }
    }

    #region Events
    public void SetPandaOnMapStartPoint()
    {
        // The state machine switches to idle before its transform is moved to the start point.
        PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.IdleState);

        PandaStateMachine.pandaStateMachine.transform.position = MapManager.backPostofficePoint.position;
        PandaStateMachine.pandaStateMachine.transform.rotation = MapManager.backPostofficePoint.rotation;
    }

    public void FillZenleTixPostmanBag()
    {
        Bag.bag.FillBag();
        InGameUIMap.inGameUIMap.UpdateHeadPanelUI();
    }

    public void PutBackOldParcelOnBike()
    {
        // Only parcels flagged wasOnBike go back into the basket. Other deliverables and other
        // parcels are skipped.
        foreach (IDeliverable deliverable in Bag.bag.deliverableList)
        {
            if (deliverable is Parcel)
            {
                Parcel parcel = (Parcel)deliverable;

                if (parcel.wasOnBike)
                {
                    parcel.PutInBasket(true);
                }
            }
        }
    }

    public void GetOnBike()
    {
        // The panda is placed at the exit point in idle before GetOnBikeState begins.
        SetPandaOnOutPostofficeStartPoint();
        PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.GetOnBikeState);
    }

    public void PutNewParcelsOnBike()
    {
        PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.PutNewParcelOnBikeState);
    }

    public void AttachCameraToFollowPandaObject()
    {
		// The Unity object check skips the call when no camera is assigned or the camera has been
		// destroyed.
		if (cameraInMap)
		{
			cameraInMap.AttachToPanda();
		}
    }

	public void DetachCamera()
	{
		if (cameraInMap)
		{
			cameraInMap.DetachFromPanda();
		}
	}

	public void HidePanda() 
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		for (int i = 0; i < renderers.Length; i++)
		{
			// Renderers whose parent has a ParcelBox stay enabled, so a carried box remains
			// visible. Every renderer found here needs a parent.
			if (renderers[i].transform.parent.GetComponent<ParcelBox>() == null)
			{
				renderers[i].enabled = false;
			}
		}
		
		// The projector is hidden along with the renderers. This needs a Projector somewhere in
		// the children.
		GetComponentInChildren<Projector>().enabled = false;
	}
	
	public void ShowPanda() 
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		for (int i = 0; i < renderers.Length; i++)
		{
			// Re-enables every renderer, including any that other code disabled.
			renderers[i].enabled = true;
		}
		
		GetComponentInChildren<Projector>().enabled = true;
	}

    public void PlayInFieldSound()
    {
        pandaSoundManager.ActivatePlayInFieldSound();
    }

    public void StopInFieldSound()
    {
        pandaSoundManager.DeactivateInFieldSound();
    }

    public void Reset()
    {
        // Order of steps: clear the driving state, return to the default state, then switch
        // physics to ground control.
        PandaStateMachine.pandaStateMachine.ResetDrivingState();
        PandaStateMachine.pandaStateMachine.GoToDefaultState();
        PandaPhysicManager.pandaPhysicManager.ChangePhysicsState(PhysicStateEnum.OnGroundControl);
    }

    public void GoToEmptyState()
    {
        PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.EmptyState);
    }

    #endregion Events

    private void SetPandaOnOutPostofficeStartPoint()
    {
        PandaStateMachine.pandaStateMachine.GoToState(PandaStateEnum.IdleState);

        PandaStateMachine.pandaStateMachine.transform.position = MapManager.fromPostofficePoint.position;
        PandaStateMachine.pandaStateMachine.transform.rotation = MapManager.fromPostofficePoint.rotation;
    }

    public void PlayGroundParticles()
    {
        // Unparented so the burst stays at its world position while the panda moves on.
        if (groundJumpParticle.transform.parent != null)
        {
            groundJumpParticle.transform.parent = null;
        }

        // Stopping first restarts the burst cleanly at the new position.
        groundJumpParticle.Stop();
        groundJumpParticle.transform.position = ZenleTixPostman.zenleTixPostman.bikeGroundParticlePoint.position;
        groundJumpParticle.Play();
        // Each call queues its own stop and earlier pending stops are not cancelled. A second call
        // within a second is therefore stopped by the first call's timer.
        Invoke("DisableParticles", 1f);
    }

    private void DisableParticles()
    {
        groundJumpParticle.Stop();
    }
}
