/*
 * Each frame turns the animal about world up and moves it along its forward axis. For example, x
 * of 1 turns 120 degrees a second, and y of 0.5 moves 2.5 units a second. While delay is positive,
 * it only counts down to 0.
 */
using UnityEngine;

/// <summary>
/// Joystick-style mover: moveDirection.x turns, moveDirection.y goes forward.
/// </summary>
public class MoveAbility : Ability
{
    public Vector3 moveDirection;
    public float delay;
    public float speed = 5;
    public float rotationSpeed = 120;

    protected override void Update()
    {
        base.Update();
        if (delay > 0)
        {
            delay = Mathf.Max(0, delay - Time.deltaTime);
            return;
        }

        Transform body = animal.transform;
        body.Rotate(Vector3.up, moveDirection.x * rotationSpeed * Time.deltaTime, Space.World);
        body.position += body.forward * (moveDirection.y * speed * Time.deltaTime);
    }
}
