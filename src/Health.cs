/// <summary>
/// A Stat whose Resurrect refills Value to maxValue.
/// </summary>
public class Health : Stat
{
    public void Resurrect()
    {
        Value = maxValue;
    }
}
