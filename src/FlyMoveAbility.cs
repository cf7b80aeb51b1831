using UnityEngine;

/// <summary>
/// In fly mode moveDirection is a world direction, moved along as it is.
/// </summary>
public class FlyMoveAbility : MoveAbility
{
    private bool flyMode;

    public void SetFlyMode(bool fly)
    {
        flyMode = fly;
    }

    protected override void Update()
    {
        if (!flyMode || delay > 0)
        {
            base.Update();
            return;
        }

        animal.transform.position += moveDirection * (speed * Time.deltaTime);
    }
}
