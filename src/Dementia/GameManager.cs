using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dementia
{
  public class GameManager : MonoBehaviour
  {
    const float startFadeIn = 5f; // fade into the scene after starting
    const float endFadeOut=5f; // restart after exit..
    const string startMsg = "Press any key to play";
    InputController playerInput; // handles overall input
    DementiaManager dementia; // handles the dementia sequence
    [SerializeField] AudioSource endRing; // ring played when fading out at the end
    public bool restartOnEnd=true;
    private void Awake(){
      playerInput = FindObjectOfType(typeof(InputController)) as InputController;
      playerInput.Init();
      // Input stays off until a key press so the player cannot move behind the start message.
      playerInput.enabled = false; // we need to turn this on..

      dementia = GetComponent<DementiaManager>(); // add dementia manager
      // Init runs before subscribing and disabling so the sequence is ready as soon as it is
      // enabled.
      dementia.Init(); // some stuff needs Awake to initialize first
      dementia.onTimeDone += EndGame; // when sequence is over..
      dementia.enabled = false; // wait until we're ready to play..

      // fade out at the beginning..
      Blackout blackoutEffect = FindObjectOfType(typeof(Blackout)) as Blackout;
      blackoutEffect.Init();
      // Fades from fully black to clear over 5 seconds while waiting for the key.
      Blackout.Fade(Color.black, 1f, 0f, startFadeIn);

      VoiceManager voice = FindObjectOfType(typeof(VoiceManager)) as VoiceManager;
      voice.Init();
      VoiceManager.ShowText(startMsg);
    } // end awake

    private void Update(){
      // Any key or mouse button starts the game; disabling this component makes the start happen
      // only once.
      if(Input.anyKey){
        StartGame();
        enabled = false; // no need for update anymore..
      }
    } // end update

    private void StartGame(){
      VoiceManager.ShowText(null); // remove start message
      dementia.enabled = true; // start stuff..
      playerInput.enabled = true; // start controlling player..
    } // end start game

    // restart sequence after dementia length is over..
    private void EndGame(){
      // With restart off, the sequence end leaves the player in control with no fade.
      if(!restartOnEnd) return;
      endRing.Play(); // ring bell..
      playerInput.enabled = false; // no more input..
      Blackout.Fade(Color.black, 0f, 1f, endFadeOut);
      // Delay matches the fade length so the reload comes once the screen is fully black.
      Invoke("RestartScene",endFadeOut);
    } // end end game
    private void RestartScene(){
      // Reloads build index 0, which must be this scene for the loop to restart.
      SceneManager.LoadScene(0); // restart scene after some time..
    } // end restart scene
  } // end game manager
} // end dementia
