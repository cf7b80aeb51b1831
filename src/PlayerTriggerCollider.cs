/*
 * Tracks the objects currently inside this trigger and tells every listed ability when one enters
 * or leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerTriggerCollider : MonoBehaviour {

  public List<GameObject> collidedObjects;
  public List<Ability> itemCheckers;

  void OnTriggerEnter(Collider col) {
    // The list holds each object once, but the abilities are notified on every enter, repeats
    // included.
    if (collidedObjects.Contains(col.gameObject) == false) collidedObjects.Add(col.gameObject);
    for (int i = 0; i < itemCheckers.Count; i++) {
      itemCheckers[i].CheckItem(col.gameObject);
    }
  }

  void OnTriggerExit(Collider col) {
    collidedObjects.Remove(col.gameObject);
    for (int i = 0; i < itemCheckers.Count; i++) {
      itemCheckers[i].UncheckItem(col.gameObject);
    }
  }

}
