/*
 * A Bot whose Start only caches its move, path-finding and health abilities, and whose destroy
 * handler does nothing.
 */
using UnityEngine;

public class SpecialBot : Bot
{
    protected override void Start()
    {
        moveAbility = this.GetAbility<MoveAbility>();
        pathFindAbility = this.GetAbility<PathFindAbility>();
        health = this.GetAbility<Health>();
    }
    override protected void OnDestroy()//вызывается при уничтожении объекта
    {

    }
}
