using UnityEngine;

/// <summary>
/// Used through its on-screen button, whose onClick calls Act.
/// </summary>
public class ActiveAbility : Ability
{
    public Sprite buttonSprite;
    public GameObject button;

    protected override void Update()
    {
        base.Update();
        if (button != null)
        {
            button.SetActive(GetActivatorsCount() > 0 && deactivators.Count == 0);
        }
    }
}
