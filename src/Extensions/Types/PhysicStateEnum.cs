/// <summary>
/// Physics states: EmptyState is 0 and OnGroundControl is 1.
/// </summary>
public enum PhysicStateEnum
{
    EmptyState,
    OnGroundControl
}
