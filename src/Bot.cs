/*
 * Start caches the movement, path and health abilities, registers the bot with BotManagerWithFlyes
 * when one exists, and creates its map mark from GamePrefabs, so GamePrefabs must be in the scene.
 * Each Update keeps the mark over the bot at the mark's own height and turns the path direction
 * into mover input. OnDestroy undoes both the registration and the mark.
 */
using UnityEngine;

/// <summary>
/// Animal driven by its PathFindAbility, with a mark on the map that follows it.
/// </summary>
public class Bot : Animal
{
    public enum Side
    {
        Ally,
        Enemie
    }

    public Side side;
    public bool mustLookOnTarget;

    protected MoveAbility moveAbility;
    protected PathFindAbility pathFindAbility;
    protected Health health;
    protected GameObject mapMark;

    protected virtual void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
        pathFindAbility = GetAbility<PathFindAbility>();
        health = GetAbility<Health>();
        if (BotManagerWithFlyes.InstanceWithFlyes != null)
        {
            BotManagerWithFlyes.InstanceWithFlyes.bots.Add(this);
        }

        CreateMark();
    }

    protected void CreateMark()
    {
        mapMark = Instantiate(GamePrefabs.Instance.mapMark, transform.position, transform.rotation);
    }

    protected override void Update()
    {
        base.Update();
        if (mapMark != null)
        {
            mapMark.transform.position = transform.position.XZ(mapMark.transform.position);
            mapMark.transform.rotation = transform.rotation;
        }

        // Path direction in local space; its x/z become the mover's joystick input.
        Vector3 moveDir = transform.InverseTransformDirection(pathFindAbility.moveDirection);
        // The local x becomes turning and the local z becomes forward speed. A target straight
        // ahead, with local (0, 0, 1), gives (0, 1): the bot walks forward. One directly to the
        // right gives (1, 0): the bot turns on the spot.
        moveAbility.moveDirection = new Vector3(moveDir.x, moveDir.z);

        if (mustLookOnTarget && pathFindAbility.TargetReached && health.Value > 0 && pathFindAbility.target != null)
        {
            // The bot looks at the target at its own height, so it turns without tilting.
            transform.LookAt(pathFindAbility.target.position.XZ(transform.position));
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (BotManagerWithFlyes.InstanceWithFlyes != null)
        {
            BotManagerWithFlyes.InstanceWithFlyes.bots.Remove(this);
        }

        if (mapMark != null)
        {
            Destroy(mapMark);
        }
    }
}
