using UnityEngine;

namespace Dementia
{
  public class DementiaManager : MonoBehaviour
  {
    [SerializeField] private float dementiaLength = 300f; // seconds the sequence lasts
    // voices for each memory level, ordered from the highest memory level down
    [SerializeField] private VoicePromptConfig[] voiceConfigs;
    public event System.Action onTimeDone; // when the sequence is over
    private CameraController cam; // shaken at each memory level
    private float elapsed;
    private int nextConfig;
    public void Init(){
      cam = FindObjectOfType(typeof(CameraController)) as CameraController;
      elapsed = 0f;
      nextConfig = 0;
    } // end init
    private void Update(){
      elapsed += Time.deltaTime;
      float memoryLevel = 1f - elapsed/dementiaLength;
      // use the next config once memory has fallen to its level
      if(nextConfig < voiceConfigs.Length && memoryLevel <= voiceConfigs[nextConfig].memoryLevel){
        TriggerConfig(voiceConfigs[nextConfig]);
        nextConfig++;
      }
      if(elapsed >= dementiaLength){
        enabled = false; // only once..
        if(onTimeDone != null) onTimeDone();
      }
    } // end update
    private void TriggerConfig(VoicePromptConfig config){
      if(config.IsEmpty()) return;
      StartCoroutine(cam.ShakeCamera(1f));
      // pick a random voice that is set..
      VoicePrompt voice = null;
      while(voice == null) voice = config.voices[Random.Range(0, config.voices.Length)];
      VoiceManager.TriggerVoice(voice);
    } // end trigger config
  } // end class dementia manager
} // end dementia
