using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Dementia;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// each test loads the example's room and plays it through the engine stand-in, frames of 1/30 s
public class GameTests : IDisposable
{
  readonly TextWriter console = Console.Out;
  readonly StringWriter heard = new StringWriter(); // the [audio] lines and warnings

  public GameTests()
  {
    Console.SetOut(heard);
    Engine.AddScene(0, Program.BuildRoom);
    Input.Hold();
    SceneManager.LoadScene(0);
  }
  public void Dispose() => Console.SetOut(console);

  static void Run(int frames, params string[] keys) { Input.Hold(keys); Engine.Run(frames); }
  /// <summary>
  /// A Jump press passes the start screen, as the first test shows, and the empty frame that
  /// follows leaves no button held into the next Run.
  /// </summary>
  static void Start() { Run(1, "Jump"); Run(1); }
  static void Turn(int frames) { Run(frames, "Mouse X=2"); Run(30); } // 10 degrees a frame, then settle
  static void Near(float expected, float actual, float within = 0.05f) => Assert.InRange(actual, expected - within, expected + within);
  static float Alpha => Program.blackout.canvasRenderer.GetAlpha();
  static string Caption => Program.caption.activeSelf ? Program.text.text : null;
  /// <summary>
  /// With null it counts every audio line; otherwise it counts only lines naming that clip exactly,
  /// so "photo" does not count "photo-back".
  /// </summary>
  int Played(string clip) => heard.ToString().Split('\n').Count(l => l == "[audio] " + clip || clip == null && l.StartsWith("[audio]"));

  [Fact]
  public void StartFadesInAndWaitsForAButton()
  {
    Assert.Equal(1f, Alpha);
    Assert.Equal("Press any key to play", Caption);
    // The fade runs 150 frames, 5 s, from 1 to 0, so at frame 75 it is halfway. The walk and turn
    // held meanwhile change nothing before a button is pressed.
    Run(75, "Vertical=1", "Mouse X=2");
    Near(0.5f, Alpha);
    Run(75);
    Near(0f, Alpha);
    Assert.Equal(0f, Program.player.position.z);
    Assert.Equal(0f, Program.cam.eulerAngles.y);
    Run(1, "Jump");
    Assert.Null(Caption);
    Run(30, "Vertical=1");
    Near(3f, Program.player.position.z);
  }

  [Fact]
  public void WalkingFollowsTheCameraAtWalkSpeedOnTheFloor()
  {
    Start();
    Turn(9);
    Run(30, "Vertical=1");
    // A quarter turn points the walk along +x. 30 frames, one second, cover 3 m, so walking runs
    // at 3 m/s.
    Near(3f, Program.player.position.x);
    Near(0f, Program.player.position.z);
    Run(30, "Vertical=1", "Horizontal=1");
    // Forward and sideways together still cover 3 m in a second, not 4.24 m, so the combined input
    // is kept to walk speed.
    Near(3f, MathF.Sqrt((Program.player.position - new Vector3(3f, 0, 0)).sqrMagnitude));
    Assert.Equal(0f, Program.player.position.y);
  }

  [Fact]
  public void MouseTurnsTheCameraAndPitchStopsAtTheLimit()
  {
    Start();
    Turn(4);
    Near(40f, Program.cam.eulerAngles.y);
    Run(30, "Mouse Y=2");
    Run(30);
    // 30 frames of Mouse Y=2 would tilt 300°, but pitch stops at 65° up. eulerAngles reads that as
    // 295°, and forward.y is then sin 65° = 0.906.
    Near(360f - 65f, Program.cam.eulerAngles.x);
    Assert.True(Program.cam.forward.y > 0.9f);
  }

  [Fact]
  public void LookingAtThePhotoWithinReachHighlightsIt()
  {
    Start();
    Assert.True(Program.highlight.activeSelf);
    Turn(9);
    Assert.False(Program.highlight.activeSelf);
    // 27 more frames complete the turn to 360°, facing the photo again. Backing off 40 frames at 3
    // m/s puts it about 6 m away, where the highlight goes off.
    Turn(27);
    Run(40, "Vertical=-1");
    Assert.False(Program.highlight.activeSelf);
  }

  [Fact]
  public void FireUsesTheRadioWithoutPickingItUp()
  {
    Start();
    Turn(9);
    Run(1, "Fire1");
    Assert.Equal(1, Played("radio"));
    Assert.Equal("...and now the weather.", Caption);
    Assert.Equal(0f, Program.dof.weight);
    Run(30, "Vertical=1");
    Near(3f, Program.player.position.x);
    Turn(9);
    // Past the radio and facing -z, nothing lies ahead, so Fire1 plays nothing and the count stays
    // at the one radio line.
    Run(1, "Fire1");
    Assert.Equal(1, Played(null));
  }

  [Fact]
  public void FirePicksThePhotoUpAndPutsItBack()
  {
    Start();
    Run(1, "Fire1");
    Assert.Equal(1, Played("photo"));
    Assert.Equal(Program.cam, Program.photo.parent);
    Near(1f, Program.photo.position.z);
    Near(1.6f, Program.photo.position.y);
    Assert.Equal(1f, Program.dof.weight);
    Run(30, "Vertical=1");
    // While the photo is held, walking does nothing, and the mouse turns the photo 10° instead of
    // the camera.
    Assert.Equal(0f, Program.player.position.z);
    Run(1, "Mouse X=2");
    Near(10f, Program.photo.eulerAngles.y);
    Assert.Equal(0f, Program.cam.eulerAngles.y);
    Run(1, "Fire1");
    Assert.Null(Program.photo.parent);
    Near(2f, Program.photo.position.z);
    Near(0f, Program.photo.eulerAngles.y);
    Assert.Equal(0f, Program.dof.weight);
  }

  [Fact]
  public void AHeldObjectTurnsAboutTheCameraAxesAndStaysHeldWhenTheRayMisses()
  {
    Program.photo.GetComponent<SphereCollider>().radius = 1.2f; // the camera ends up inside it once held
    Start();
    Run(20, "Vertical=1");
    Run(20, "Horizontal=-1");
    Turn(9); // the photo 2 m ahead, the camera's right along -z
    Run(1, "Fire1");
    Run(1, "Mouse Y=2");
    Near(0f, Program.photo.forward.y, 0.01f);
    Near(0.17f, Program.photo.up.x, 0.01f);
    Run(1, "Fire1");
    Assert.Null(Program.photo.parent);
    Near(0f, Program.photo.up.x, 0.01f);
  }

  [Fact]
  public void TurningTheFarSideIntoViewSpeaksOnce()
  {
    Start();
    Run(1, "Fire1");
    Run(15, "Mouse X=2");
    Assert.Equal(0, Played("photo-back"));
    Run(3, "Mouse X=2");
    // Each frame turns the held photo 10°. At 150° the back sphere lies 0.25 × sin 150° = 0.125 m
    // off the view ray, beyond its 0.1 m radius. At 180° it sits on the ray in front of the
    // photo's own sphere, and the next full turn passes it again without speaking.
    Assert.Equal(1, Played("photo-back"));
    Run(36, "Mouse X=2");
    Assert.Equal(1, Played("photo-back"));
  }

  [Fact]
  public void SubtitlesFollowTheirTimesAndANewPromptReplacesTheOld()
  {
    Start();
    Turn(9);
    Run(1, "Fire1");
    // The radio's lines start at frames 0, 50 and 100. So after 49 frames the first still shows,
    // after 53 the second, after 103 the third, and after 153, past the 5 s clip, none.
    Run(48);
    Assert.Equal("...and now the weather.", Caption);
    Run(4);
    Assert.Equal("Rain again tomorrow.", Caption);
    Run(50);
    Assert.Equal("Who turned this on?", Caption);
    Run(50);
    Assert.Null(Caption);

    Run(1, "Fire1");
    Turn(27);
    Run(1, "Fire1");
    Assert.Equal("That's us, at the lake.", Caption);
    // The photo's 4 s clip has lines at 0 and 2 s. So 114 frames in the second shows, and at 122,
    // past 120 frames, none.
    Run(114);
    Assert.Equal("When was that?", Caption);
    Run(8);
    Assert.Null(Caption);
  }

  [Fact]
  public void WithoutAVoiceManagerVoicesAndTextOnlyWarn()
  {
    Start();
    UnityEngine.Object.Destroy((UnityEngine.Object.FindObjectOfType(typeof(VoiceManager)) as VoiceManager).gameObject);
    Turn(9);
    Run(1, "Fire1");
    VoiceManager.ShowText("hello");
    Assert.Equal(0, Played("radio"));
    Assert.Contains("Trying to trigger voice radio but no VoiceManager set up yet!", heard.ToString());
    Assert.Contains("Trying to trigger text hello but no VoiceManager set up yet!", heard.ToString());
  }

  [Fact]
  public void EachMemoryLevelShakesTheCameraAndSpeaks()
  {
    Start();
    // Memory reaches 0.75 at 15 s, frame 450. After Start's 2 frames, 440 more leave it unreached
    // and 20 more pass it, so the first voice plays and the camera rolls in its shake.
    Run(440);
    Assert.Equal(0, Played(null));
    Run(20);
    Assert.Equal(1, Played("where-am-i"));
    Assert.NotEqual(0f, Program.cam.eulerAngles.z);
    Run(450);
    Assert.Equal(1, Played(null));
    // The 0.5 level at frame 900 has no voices, so nothing new plays, and the earlier shake has
    // ended with the roll back at 0.
    Assert.Equal(0f, Program.cam.eulerAngles.z);
    Run(450);
    Assert.Equal(1, Played("who-are-you") + Played("home"));
    Assert.NotEqual(0f, Program.cam.eulerAngles.z);
  }

  [Fact]
  public void AShakeWhileHoldingLeavesTheCameraAsItWas()
  {
    Start();
    Run(1, "Fire1");
    Run(460);
    Assert.NotEqual(0f, Program.cam.eulerAngles.z);
    Run(110);
    // The shake has ended within these 570 frames, and roll and pitch are back at 0 although the
    // photo was held throughout.
    Near(0f, Program.cam.eulerAngles.z, 1e-3f);
    Near(0f, Program.cam.eulerAngles.x, 1e-3f);
  }

  [Fact]
  public void TheEndRingsFadesOutAndRestarts()
  {
    Start();
    // The sequence lasts 60 s, 1800 frames. 2 + 1790 frames fall short, and 15 more pass the end,
    // so the ring plays.
    Run(1790);
    Assert.Equal(0, Played("ring"));
    Run(15);
    Assert.Equal(1, Played("ring"));
    Run(30, "Vertical=1");
    Assert.Equal(0f, Program.player.position.z);
    // After the end, walking is ignored and the screen is fading back to black; 120 frames later
    // the start screen has returned.
    Near(0.3f, Alpha, 0.15f);
    Run(120);
    Assert.Equal("Press any key to play", Caption);
    Assert.True(Alpha > 0.9f);
  }

  [Fact]
  public void WithoutRestartTheEndChangesNothing()
  {
    (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager).restartOnEnd = false;
    Start();
    Run(1805);
    Run(30, "Vertical=1");
    Run(150);
    Assert.Equal(0, Played("ring"));
    // With restart off, the 60 s mark passes without a ring or a fade, and walking still works
    // afterwards.
    Near(3f, Program.player.position.z);
    Assert.Equal(0f, Alpha);
    Assert.Null(Caption);
  }

  [Fact]
  public void OnValidateTakesTheClipLengthOnlyForShortDurations()
  {
    VoicePrompt prompt = ScriptableObject.CreateInstance<VoicePrompt>();
    prompt.clip = new AudioClip { name = "clip", length = 7f };
    MethodInfo validate = typeof(VoicePrompt).GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic);
    prompt.duration = 3f;
    validate.Invoke(prompt, null);
    // A 3 s duration is shorter than the 7 s clip and is raised to it; 10 s is longer and is kept.
    Assert.Equal(7f, prompt.duration);
    prompt.duration = 10f;
    validate.Invoke(prompt, null);
    Assert.Equal(10f, prompt.duration);
  }
}
