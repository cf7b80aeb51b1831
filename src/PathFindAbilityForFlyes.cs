/*
 * Each frame sets moveDirection to the unit vector toward the target, including height. It sets
 * zero when there is no target, or when the target is within stopDistance, which also sets
 * TargetReached.
 */
using UnityEngine;

/// <summary>
/// PathFindAbility in three dimensions.
/// </summary>
public class PathFindAbilityForFlyes : Ability
{
    public Transform target;
    public Vector3 moveDirection;
    public float stopDistance = 1.5f;

    public bool TargetReached { get; private set; }

    protected override void Update()
    {
        base.Update();
        if (target == null)
        {
            TargetReached = false;
            moveDirection = Vector3.zero;
            return;
        }

        Vector3 offset = target.position - animal.transform.position;
        TargetReached = offset.magnitude <= stopDistance;
        moveDirection = TargetReached ? Vector3.zero : offset.normalized;
    }

    public void MakeMeAgressive()
    {
        // This needs Player.Instance to exist; it throws NullReferenceException otherwise.
        target = Player.Instance.transform;
    }

    public bool IsBotNowFollowPlayer()
    {
        // This checks for a missing player first, so it returns false instead of throwing.
        return Player.Instance != null && target == Player.Instance.transform;
    }
}
