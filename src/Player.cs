/*
 * Makes the scene's Player reachable as a singleton and each frame passes the cross-platform
 * joystick axes to its MoveAbility as the move direction.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player : Animal {

  #region Singleton

  private static Player instance;
  public static Player Instance {
    get {
      if (instance == null) {
        // The lookup is lazy, so access before Awake still finds the scene's Player.
        instance = FindObjectOfType<Player>();
      }

      return instance;
    }
  }

  #endregion

  private MoveAbility moveAbility;
  
  [SerializeField]
  private Vector2 joystick;

  private void Awake() {
    // A second Player only logs a message and the existing instance is kept; both objects still
    // run base.Awake.
    if (instance != null && instance != this) {
      Debug.Log("There is more than one player in scene!");
    } else instance = this;
    
    base.Awake();
  }

  private void Start() {
    moveAbility = GetAbility<MoveAbility>();
  }

  protected override void Update() {
    base.Update();
    joystick = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));
    moveAbility.moveDirection = joystick;
  }

}
