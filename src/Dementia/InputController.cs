using UnityEngine;

namespace Dementia
{
  public class InputController:MonoBehaviour
  {
    Vector2 inputMove = new Vector2();
    Vector2 inputLook = new Vector2();
    InteractionController interaction; // handles interaction
    MovementController movement; // handles movement
    CameraController cam; // handles camera
    public void Init(){
      interaction = GetComponentInChildren<InteractionController>();
      // Order matters only for readability here; each controller finds its own camera.
      interaction.Init(); // cam transform needed
      movement = GetComponentInChildren<MovementController>();
      movement.Init(); // cam transform needed
      cam = GetComponentInChildren<CameraController>();
      cam.Init(); // nothing needed
    } // end init
    private void Update(){
      // get player input
      inputMove.x = Input.GetAxis("Horizontal");
      inputMove.y = Input.GetAxis("Vertical");
      inputLook.x = Input.GetAxis("Mouse X");
      inputLook.y = Input.GetAxis("Mouse Y");
      // find the object currently focused by the player view
      interaction.UpdateFocusObject(Input.GetButtonDown("Fire1"));
      if(interaction.IsInteracting()){
        // Zero input still runs state tracking while the player holds an object.
        movement.UpdateMove(Vector2.zero);
        interaction.RotateObject(inputLook);
        interaction.CheckViewTrigger();
      }else{
        movement.UpdateMove(inputMove);
        cam.UpdateLook(inputLook);
      }
    } // end update
  } // end class input controller
} // end dementia workspace
