/*
 * The setter clamps Value to 0..maxValue, so 130 stores 100 and -5 stores 0. Lowering maxValue
 * later does not reclamp the stored value.
 */
using UnityEngine;

public class Stat : Ability
{
    public float maxValue = 100;

    [SerializeField]
    private float value = 100;

    public float Value
    {
        get
        {
            return value;
        }
        set
        {
            this.value = Mathf.Clamp(value, 0, maxValue);
        }
    }
}
