/*
 * Trigger collider whose BoxCollider size and center switch between preset levels. Start stores
 * the authored box in slot 0, so level 0 restores it. ChangeSize does nothing before Start has
 * cached the collider.
 */
using UnityEngine;

public class ResizablePlayerTriggerCollider : PlayerTriggerCollider
{
    public Vector3[] sizes;
    public Vector3[] centers;
    private BoxCollider boxCollider;

    private void Start()
    {
        //Init default values by the BoxCollider component
        boxCollider = GetComponent<BoxCollider>();
        sizes[0] = boxCollider.size;
        centers[0] = boxCollider.center;
    }

    public void ChangeSize(int lvl)
    {
        if (boxCollider != null)
        {
            boxCollider.size = sizes[lvl];
            boxCollider.center = centers[lvl];
        }
    }
}
