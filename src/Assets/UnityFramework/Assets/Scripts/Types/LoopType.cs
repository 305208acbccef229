/// <summary>
/// Chooses which Unity callback drives a loop: Update, FixedUpdate or LateUpdate.
/// </summary>
public enum LoopType
{
    Update,
    FixedUpdate,
    LateUpdate
}
