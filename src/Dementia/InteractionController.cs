using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Dementia
{
  public class InteractionController : MonoBehaviour
  {
    [SerializeField] PostProcessVolume dofVolume; // camera depth of field for interactions
    // distance in world space the player can interact with objects
    [SerializeField] private float interactionDistance = 5f;
    [SerializeField] private float rotationSpeed = 5f;
    private bool isInteracting;
    private Transform camTransform; // pointer to camera transform
    private RaycastHit hit;
    private InteractiveObject currentObject;
    private InteractionViewTrigger promptTrigger;
    // information about previous position of object when pickup
    private Transform originalParent;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
    public void Init(){
      camTransform = GetComponentInChildren<Camera>().transform;
    } // end init
    public bool IsInteracting(){
      return isInteracting;
    } // end isInteracting
    // finds the object the player is focused on..
    // toggleInteraction takes care of if we should actually interact with it..
    public void UpdateFocusObject(bool toggleInteraction){
      // send a ray from camera origin forward
      if(Physics.Raycast(camTransform.position, camTransform.forward, out hit, interactionDistance))
      {
        // While holding an object the ray may hit something else; the held object must stay
        // current so StopInteraction can put it back.
        if(!isInteracting) // we want to keep the object if we're interacting with it..
          SetCurrentObject(hit.collider.GetComponentInParent<InteractiveObject>());
        // The trigger is taken from the hit collider itself, not its parents, and is updated even
        // while interacting.
        promptTrigger = hit.collider.GetComponent<InteractionViewTrigger>();
      } else // otherwise reset our reference, but keep the held object..
      {
        if(!isInteracting) SetCurrentObject(null);
        promptTrigger = null;
      }

      // if we're configured to start/stop interacting
      if(toggleInteraction){
        // Toggles with one button: a click while holding drops the object, otherwise picks up the
        // focused one.
        if(!IsInteracting()) StartInteraction(); else StopInteraction();
      }
    } // end update focus object

    ///////////////////
    // Interactions //
    ///////////////////

    // sets the current object (and uses highlight on current object)..
    private void SetCurrentObject(InteractiveObject obj){
      // Skipping the same object avoids flickering the highlight off and on every frame.
      if(currentObject == obj) return; // object shouldn't change
      if(currentObject != null) currentObject.Highlight(false);
      currentObject = obj;
      if(currentObject != null) currentObject.Highlight(true);
    } // end set current object
    // starts interacting with the current object
    private void StartInteraction(){
      if(currentObject != null && !isInteracting)
      {
        // Use runs even for objects that cannot be picked up, so plain use-only objects still
        // respond.
        currentObject.Use();
        if(!currentObject.CanPickup())
        {
          return;
        }
        isInteracting = true;
        dofVolume.weight = 1f;
        currentObject.Highlight(false);
        // save information about original position to put back..
        originalParent = currentObject.transform.parent;
        originalPosition = currentObject.transform.position;
        originalRotation = currentObject.transform.rotation;
        // set the object to camera and place in front..
        currentObject.transform.SetParent(camTransform);
        // One unit in front of the camera in camera space; the world scale of the parent is kept
        // by SetParent.
        currentObject.transform.localPosition = Vector3.forward;
      }
    } // end start interaction
    // ends the interaction with the current object
    private void StopInteraction(){
      if(isInteracting && currentObject != null)
      {
        isInteracting = false;
        dofVolume.weight = 0f;
        // put the object back..
        currentObject.transform.SetParent(originalParent);
        // World position and rotation are restored after reparenting so the parent's transform
        // cannot offset them.
        currentObject.transform.position = originalPosition;
        currentObject.transform.rotation = originalRotation;

        // enable trigger again after leaving view..
        if(promptTrigger != null) promptTrigger.canTrigger = true;
        SetCurrentObject(null);
      }
    } // end stop interaction
    // transforms the current object by look transform..
    public void RotateObject(Vector2 inputLook){
      // Assumes an object is held; called only while IsInteracting is true.
      currentObject.transform.Rotate(camTransform.up, inputLook.x * rotationSpeed, Space.World);
      currentObject.transform.Rotate(camTransform.right, inputLook.y * rotationSpeed, Space.World);
    } // end rotate object
    public void CheckViewTrigger(){
      if(promptTrigger != null && promptTrigger.CanTrigger()) promptTrigger.Trigger();
    } // end check view trigger

  } // end class interaction controller
} // end dementia workspace
