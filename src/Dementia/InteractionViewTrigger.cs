using UnityEngine;

namespace Dementia
{
  // a collider on a side of a held object that speaks when turned into view
  public class InteractionViewTrigger : MonoBehaviour
  {
    public bool canTrigger = true; // set again when the object is put back
    [SerializeField] private VoicePrompt voice;
    public bool CanTrigger(){
      return canTrigger;
    } // end can trigger
    public void Trigger(){
      canTrigger = false; // only once..
      VoiceManager.TriggerVoice(voice);
    } // end trigger
  } // end class interaction view trigger
} // end dementia
