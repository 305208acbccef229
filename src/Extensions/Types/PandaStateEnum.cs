/// <summary>
/// Eleven panda state identifiers, from EmptyState (0) to GetOnBikeState (10).
/// </summary>
public enum PandaStateEnum
{
    EmptyState,
    EngagingRampState,
    JumpingState,
    CheeringState,
    PutNewParcelOnBikeState,
    EnterPostOfficeState,
    DrivingState,
    IdleState,  
    SmashingObstacleState,
    HitTreeState,
    GetOnBikeState
}
