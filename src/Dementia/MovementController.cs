using UnityEngine;

namespace Dementia
{
  // char controller is required for this interaction
  [RequireComponent(typeof(CharacterController))]
  public class MovementController : MonoBehaviour
  {
    public float walkSpeed = 3f;       // walk speed
    public float fallSpeed = 5f;       // gravity/fall speed
    public float gravityFactor = 2.5f; // gravity multiplier
    private Vector3 moveDir = Vector3.zero; // current movement vector
    private float fallTimer = 0f;    // timer for falling
    private Vector2 inputVector = Vector2.zero; // the last recorded input
    private Camera cam; // pointer to main camera (required for calculating vector)
    private bool wasGrounded;
    private CharacterController charController; // pointer to the character controller
    private PlayerStates currentState;

    // default initialization
    public void Init(){
      charController = GetComponent<CharacterController>();
      cam = Camera.main;
      currentState = PlayerStates.Idle;
    } // end init
    // updates the player movement
    public void UpdateMove(Vector2 inputMove){
      inputVector = inputMove;
      // Keeps diagonal input from being faster, e.g. (1,1) becomes about (0.71,0.71); smaller
      // analog values stay untouched.
      if(inputVector.sqrMagnitude > 1f) inputVector.Normalize();
      ManagePlayerStates();
    } // end update move
    // figure out what state the player should be in..
    private void ManagePlayerStates()
    {
      if(charController.isGrounded) fallTimer = 0f;
      else fallTimer += Time.deltaTime;

      // Landing wins for the first grounded frame after a fall, and resets vertical speed so
      // leftover fall speed does not carry on.
      if (!wasGrounded && charController.isGrounded)
      {
        moveDir.y = 0f;
        currentState = PlayerStates.Landing;
      }
      else if (!charController.isGrounded)
      {
        currentState = PlayerStates.Falling;
      }
      else if (charController.velocity.sqrMagnitude < 0.01f)
      {
        currentState = PlayerStates.Idle;
      } // end check player's magnitude
      else currentState = PlayerStates.Walking;

      // Must be stored last so the next frame can detect the grounded transition.
      wasGrounded = charController.isGrounded;
    } // end manage player state
    // to make sure everything is consistent with objects
    private void LateUpdate(){
      // set the direction of the player relative towards camera forward, kept flat so looking down doesn't slow walking
      Vector3 forward = cam.transform.forward;
      forward.y = 0f;
      forward.Normalize();
      Vector3 dir = forward*inputVector.y + cam.transform.right*inputVector.x;

      // x + z (horizontal) movement..
      moveDir.x = dir.x*walkSpeed;
      moveDir.z = dir.z*walkSpeed;

      // handle vertical movement (falling + gravity)
      if(charController.isGrounded){
        // A constant downward push keeps the controller pressed to the ground so isGrounded stays
        // true on slopes and steps.
        moveDir.y = -fallSpeed;
      } else {
        // standard gravity progression
        moveDir += Physics.gravity*gravityFactor*Time.deltaTime;
      }

      // move the character based on final direction..
      charController.Move(moveDir*Time.deltaTime);
      inputVector = Vector2.zero; // used up; input sets it again each frame, so a disabled input stops walking
    } // end late update
  } // end class movement controller

  public enum PlayerStates
  {
    Idle,
    Walking,
    Falling,
    Landing
  }
} // end Dementia
