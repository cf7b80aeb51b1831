/*
 * Attaches an empty per-frame Update to a GameObject; it does nothing.
 */
using UnityEngine;

public class EggScript : MonoBehaviour 
{
    void Update () 
    {
    }
}
