using UnityEngine;
[CreateAssetMenu(menuName="Dementia/Voice Prompt")]
public class VoicePrompt : ScriptableObject
{
  public AudioClip clip;
  public float duration = 0f;
  public Subtitle[] subtitles;
  [System.Serializable]
  public class Subtitle
  {
    public float time;
    [TextArea]
    public string text;
  } // end subtitle
  // automatically gets duration from clip if old value is invalid
  private void OnValidate(){
    // Only a duration of 3 seconds or less is treated as unset, so a longer hand-entered value
    // survives even if the clip changes.
    if(duration<=3f && clip!=null && duration != clip.length) duration = clip.length;
  } // end validate
}

[System.Serializable]
public class VoicePromptConfig
{
  public float memoryLevel;

  public VoicePrompt[] voices;

  public bool IsEmpty()
  {
    // Throws if voices is null; an array holding only null entries counts as empty.
    for(int i=0; i<voices.Length; i++){
      if(voices[i] != null) return false;
    }
    return true;
  } // is empty
}
