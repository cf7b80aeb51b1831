/*
 * Scrolls a horizontal ScrollRect left or right by a fixed number of items and eases it there over
 * several frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollViewHelper : MonoBehaviour {

  public ScrollRect scrollRect;

  public int itemsPerScroll = 3;
  public int totalItems = 0;
  public bool contentIsChild = true;

  float scrollTarget;

  Coroutine moveScrollCoroutine;

  void Start() {
    if (scrollRect == null) scrollRect = GetComponent<ScrollRect>();
    // The item count is read from the content's first child when contentIsChild is set, otherwise
    // from the content itself.
    if (contentIsChild) totalItems = scrollRect.content.GetChild(0).childCount;
    else totalItems = scrollRect.content.childCount;
    scrollTarget = scrollRect.horizontalNormalizedPosition;
  }

  public void ScrollRight() {
    // The step is a fraction of the full scroll range: 3 items of 12 moves 0.25. With totalItems 0
    // the step is infinite, and the clamp pins the target to 1, or to 0 when scrolling left.
    scrollTarget += (float)itemsPerScroll / totalItems;
    if (scrollTarget > 1) scrollTarget = 1;
    MoveScroll();
  }

  public void ScrollLeft() {
    scrollTarget -= (float)itemsPerScroll / totalItems;
    if (scrollTarget < 0) scrollTarget = 0;
    MoveScroll();
  }

  void MoveScroll() {
    // Stopping the running ease first keeps two coroutines from moving the position at once.
    if (moveScrollCoroutine != null) StopCoroutine(moveScrollCoroutine);
    moveScrollCoroutine = StartCoroutine(MoveScrollCoroutine());
  }

  IEnumerator MoveScrollCoroutine() {
    float distance = float.PositiveInfinity;
    // Each frame halves the remaining gap. From 0.25 it takes five frames to get under 0.01, and
    // the loop ends there without snapping to the target.
    while (scrollRect.horizontalNormalizedPosition != scrollTarget && distance > 0.01f) {
      scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, scrollTarget, 0.5f);
      distance = Mathf.Abs(scrollTarget - scrollRect.horizontalNormalizedPosition);
      yield return 0;
    }
  }
  
}
