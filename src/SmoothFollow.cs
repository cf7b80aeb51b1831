/*
 * In each LateUpdate, eases this object's position and rotation toward values derived from a
 * target transform and an offset.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
  public LayerMask wallClipMask;
  [SerializeField]
  public Transform target;
  [SerializeField]
	private float positionDamping;
  [SerializeField]
	private float rotationDamping;

	public Vector3 offset;

	void Awake() {

	}

	void LateUpdate() {
		// Without a target, an error is logged every frame and nothing moves.
		if(!target) {
			Debug.LogError("There is no target!");
			return;
		}

		Vector3 desiredPosition = target.TransformPoint(offset).XZ(target.position + offset);
    // The lerp factor is deltaTime times damping. For example, damping 5 at 60 fps covers about 8%
    // of the remaining gap per frame, so the motion slows as it closes in.
    transform.position = Vector3.Lerp(transform.position, desiredPosition,Time.deltaTime * positionDamping);
    Quaternion desiredRotation = Quaternion.Euler(target.eulerAngles.Y(transform.eulerAngles));
    transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * rotationDamping);
	}
}
