/*
 * Registers itself as a deactivator of the aggressive ability at start. When Act finds health
 * below its maximum, it removes that, adds one to the peaceful ability, and adds one to itself.
 */
using UnityEngine;

public class NeutralAbility : PassiveAbility {
    Health health;
    PeacefulAbility peacefulAbility;
    AgressiveAbility agressiveAbility;

    protected override void Start() {
        base.Start();
        health = GetAbility<Health>();
        peacefulAbility = GetAbility<PeacefulAbility>();
        agressiveAbility = GetAbility<AgressiveAbility>();
        agressiveAbility.AddDeactivator(this);
    }

    public override void Act() {
    base.Act();
        if (health.Value < health.maxValue) {
            peacefulAbility.AddDeactivator(this);
            agressiveAbility.RemoveDeactivator(this);
        AddDeactivator(this);
        }
    }
}
