using System.Collections;
using UnityEngine;

namespace Dementia
{
  public class CameraController : MonoBehaviour
  {
    [SerializeField] private float sensitivity = 5f;
    [SerializeField] private float smoothing = 0.1f;
    [SerializeField] private float minAngle = -65f;
    [SerializeField] private float maxAngle = 65f;
    private float yRot, xRot;
    private float currentYRot, currentXRot;
    private float yRotVelocity, xRotVelocity;
    public void Init(){
      // no additional setup needed yet..
    } // end init
    // updates the camera based on the input move vector
    public void UpdateLook(Vector2 inputLook){
      Cursor.lockState = CursorLockMode.Locked;
      // collect mouse axes input changes
      yRot += inputLook.x*sensitivity;
      // Subtracting Y makes moving the mouse up tilt the view up; clamping happens before
      // smoothing so the damped angle never passes the limits.
      xRot -= inputLook.y*sensitivity;
      // Clamp the X rotation.
      xRot = Mathf.Clamp(xRot, minAngle, maxAngle);
      // smooth damp the rotation from current to desired
      currentXRot = Mathf.SmoothDamp(currentXRot, xRot, ref xRotVelocity, smoothing);
      currentYRot = Mathf.SmoothDamp(currentYRot, yRot, ref yRotVelocity, smoothing);
      // Euler angles with zero roll, so the yaw can grow past 360 without harm.
      transform.rotation = Quaternion.Euler(currentXRot, currentYRot, 0f);
    } // end update look
    public IEnumerator ShakeCamera(float shakeDuration, float shakeAmount=0.2f, float decreaseFactor = 0.3f)
    {
      Vector3 originalRot = transform.eulerAngles;
      float currentShakeDuration = shakeDuration;
      // Time runs down at decreaseFactor speed, so 1 second at 0.3 shakes for about 3.3 seconds.
      while(currentShakeDuration>0f)
      {
        transform.eulerAngles += Random.insideUnitSphere*shakeAmount;
        currentShakeDuration -= Time.deltaTime*decreaseFactor;
        yield return null;
      }// wait until we've shaken long enough
      transform.eulerAngles = originalRot;
    } // end shake camera
  } // end class camera controller
}
