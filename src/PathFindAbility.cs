using UnityEngine;

/// <summary>
/// Steers straight at the target on the ground plane; there is no navigation mesh.
/// </summary>
public class PathFindAbility : Ability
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
        offset.y = 0;
        TargetReached = offset.magnitude <= stopDistance;
        moveDirection = TargetReached ? Vector3.zero : offset.normalized;
    }
}
