/*
 * InstanceWithFlyes searches the scene with FindObjectOfType and caches what it finds. While none
 * exists it returns null and searches again on each access, which is why Bot checks for null.
 */
using System.Collections.Generic;
using UnityEngine;

public class BotManagerWithFlyes : MonoBehaviour
{
    private static BotManagerWithFlyes instance;
    public static BotManagerWithFlyes InstanceWithFlyes
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BotManagerWithFlyes>();
            }

            return instance;
        }
    }

    public List<Bot> bots;
    public List<FlyingBot> flyingBots;
}
