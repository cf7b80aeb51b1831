/// <summary>
/// Shared flight state, starting grounded and not flying.
/// </summary>
public class FlyLandToggle : Ability
{
    public bool isFlying;
    public bool isGrounded = true;
}
