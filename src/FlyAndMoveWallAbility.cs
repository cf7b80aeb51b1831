/// <summary>
/// FlyOn and FlyOff each set isGrounded to the opposite of isFlying.
/// </summary>
public class FlyAndMoveWallAbility : FlyLandToggle
{
    public void FlyOn()
    {
        isFlying = true;
        isGrounded = false;
    }

    public void FlyOff()
    {
        isFlying = false;
        isGrounded = true;
    }
}
