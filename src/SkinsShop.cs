using UnityEngine;

/// <summary>
/// ShopController calls Awake and Start by hand, so both are public.
/// </summary>
public class SkinsShop : MonoBehaviour
{
    public void Awake()
    {
    }

    public void Start()
    {
    }
}
