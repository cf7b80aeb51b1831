/*
 * Drives a bot that switches between an air pathfinder and a ground pathfinder, and FlyUp and
 * LandOn are the only places the two are swapped. Start registers the bot with the flyer manager,
 * collects its abilities and enters the mode given by isFlying. Update then feeds the active
 * pathfinder's direction into the move ability each frame. For the flyingAndLanding type it also
 * follows the player's FlyLandToggle state: it lands while following a grounded player and takes
 * off when its ground target is a flying player.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FlyingBot : Bot
{
    [Serializable]
    public enum BotType
    {
        flyingOnly,
        flyingAndLanding
    }
    /// <summary>
    /// Only flyingAndLanding lets Update switch modes; flyingOnly keeps whatever mode Start chose.
    /// </summary>
    public BotType myType;

    private PathFindAbilityForFlyes pathFindAbilityForFlyes;
    private FlyMoveAbility flyMoveAbility;
    private FlyLandToggle playerFlyToggleAbility;
    private Transform playerTransform;
    /// <summary>
    /// Set in the inspector to choose the starting mode; after that it tracks the current mode.
    /// </summary>
    public bool isFlying = true;

    protected override void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
        pathFindAbility = GetAbility<PathFindAbility>();
        if(BotManagerWithFlyes.InstanceWithFlyes != null)
        {
            BotManagerWithFlyes.InstanceWithFlyes.flyingBots.Add(this);
        }

        CreateMark();
        health = GetAbility<Health>();
        // Player.Instance must exist when Start runs, since its transform and toggle ability are
        // read here.
        playerTransform = Player.Instance.transform;
        playerFlyToggleAbility = Player.Instance.GetAbility<FlyLandToggle>();

        pathFindAbilityForFlyes = GetAbility<PathFindAbilityForFlyes>();
        flyMoveAbility = GetAbility<FlyMoveAbility>();

        if (side == Side.Enemie)
        {
            pathFindAbilityForFlyes.MakeMeAgressive();
        }


        // Both pathfinders and flyMoveAbility must already be fetched here, because FlyUp and
        // LandOn touch all of them.
        if (isFlying)
        {
            FlyUp();
        }
        else
        {
            LandOn();
        }
    }

    protected override void Update()
    {
        if (mapMark != null)
        {
            mapMark.transform.position = transform.position.XZ(mapMark.transform.position);
            mapMark.transform.rotation = transform.rotation;
        }

        Vector3 moveDir = Vector3.zero;  
        if (isFlying)
        {
            moveDir = pathFindAbilityForFlyes.moveDirection;
            moveAbility.moveDirection = moveDir;
        }
        else
        { 
            // The ground path direction is taken into local space and its x and z are packed into
            // x and y; a world direction equal to the bot's forward becomes (0,0,1) locally and
            // (0,1,0) here.
            moveDir = transform.InverseTransformDirection(pathFindAbility.moveDirection);
            moveAbility.moveDirection = new Vector3(moveDir.x, moveDir.z);

            if (mustLookOnTarget)
            {
                if (pathFindAbility.TargetReached)
                {
                    if (health.Value > 0)
                    {
                        if (pathFindAbility.target != null)
                        {
                            transform.LookAt(pathFindAbility.target.position.XZ(transform.position));
                        }
                    }

                }
            }
        }


        if (myType == BotType.flyingAndLanding)
        {
            if (isFlying)
            {
                if (pathFindAbilityForFlyes.IsBotNowFollowPlayer())
                {
                    // A player without FlyLandToggle counts as grounded, so the bot lands as soon
                    // as it follows such a player.
                    if (playerFlyToggleAbility != null)
                    {
                        if (!playerFlyToggleAbility.isFlying)
                        {
                            LandOn();
                        }
                    }
                    else
                    {
                        LandOn();
                    }
                }             
            }
            else
            {
                // Only the ground pathfinder's target is checked, so taking off needs that target
                // to be the player's transform itself.
                if (pathFindAbility.target == playerTransform)
                {
                    if (playerFlyToggleAbility != null)
                    {
                        if (playerFlyToggleAbility.isFlying)
                        {
                            FlyUp();
                        }
                    }
                }
            }

        }
    }

    public void FlyUp()
    {
        // Exactly one pathfinder stays enabled and flyMoveAbility is set to the same mode, so the
        // direction source Update reads matches the movement mode.
        pathFindAbility.enabled = false;
        pathFindAbilityForFlyes.enabled = true;
        isFlying = true;
        flyMoveAbility.SetFlyMode(true);
    }

    public void LandOn()
    {
        pathFindAbilityForFlyes.enabled = false;
        pathFindAbility.enabled = true;
        isFlying = false;
        flyMoveAbility.SetFlyMode(false);
    }

    protected override void OnDestroy()
    {
        if (BotManagerWithFlyes.InstanceWithFlyes != null)
        {
            if (BotManagerWithFlyes.InstanceWithFlyes.bots != null)
            {
                BotManagerWithFlyes.InstanceWithFlyes.flyingBots.Remove(this);
            }
        }
    }

}
