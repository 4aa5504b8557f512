using UnityEngine;

namespace Dementia
{
  public class InteractiveObject : MonoBehaviour
  {
    [SerializeField] private bool canPickup;
    [SerializeField] private GameObject highlight; // shown while the player looks at it
    [SerializeField] private VoicePrompt voice; // played when used
    public void Highlight(bool show){
      if(highlight != null) highlight.SetActive(show);
    } // end highlight
    public void Use(){
      VoiceManager.TriggerVoice(voice);
    } // end use
    public bool CanPickup(){
      return canPickup;
    } // end can pickup
  } // end class interactive object
} // end dementia
