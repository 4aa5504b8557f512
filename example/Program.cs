// The start: plays the host's part that Unity would. Builds the room as the scene at build index 0
// would hold it, loads it, then runs frames from typed lines "frames;Axis=value;...;Button" and
// prints what a player would see; the engine stand-in prints what they would hear.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Dementia;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
  // what the room's last build holds, for the status line and the tests
  public static Transform player, cam, photo;
  public static GameObject highlight, caption;
  public static PostProcessVolume dof;
  public static Graphic blackout;
  public static TextMeshProUGUI text;

  /// <summary>
  /// Registering the builder has to come before LoadScene, which looks the index up in the engine's
  /// scene table. Each typed line replaces all held input, so its axes stay held for every one of
  /// its frames, while its buttons count as pressed only on the first. A line whose first field is
  /// not an integer is skipped, and the end of input ends the program.
  /// </summary>
  public static void Main()
  {
    Engine.AddScene(0, BuildRoom);
    SceneManager.LoadScene(0);
    string line;
    while ((line = Console.ReadLine()) != null)
    {
      string[] parts = line.Split(';');
      if (!int.TryParse(parts[0], out int frames)) continue;
      Input.Hold(parts.Skip(1).ToArray());
      Engine.Run(frames);
      Console.WriteLine(Status());
    }
  }

  /// <summary>
  /// eulerAngles gives pitch from 0 to 360, so values past 180 are shifted down to show looking up
  /// as negative: 295 prints as -65.0.
  /// </summary>
  static string Status()
  {
    Vector3 look = cam.eulerAngles;
    return string.Format(CultureInfo.InvariantCulture,
      "t={0:0.00}s pos={1} look=({2:0.0}, {3:0.0}) focus={4} held={5} dof={6} black={7:0.00}{8}",
      Time.time, player.position, look.x > 180 ? look.x - 360 : look.x, look.y,
      highlight.activeSelf ? "Photo" : "-", photo.parent == cam ? "Photo" : "-", dof.weight,
      blackout.canvasRenderer.GetAlpha(), caption.activeSelf ? " caption=\"" + text.text + "\"" : "");
  }

  // the room: the player at the origin facing +z, the photo 2 m ahead at eye height, the radio 2 m to the right
  public static void BuildRoom()
  {
    GameObject game = Make("GameManager", Vector3.zero, null);
    GameManager manager = game.AddComponent<GameManager>();
    AudioSource ring = game.AddComponent<AudioSource>();
    ring.clip = new AudioClip { name = "ring", length = 2f };
    manager.restartOnEnd = true;
    Set(manager, "endRing", ring);
    DementiaManager dementia = game.AddComponent<DementiaManager>();
    Set(dementia, "dementiaLength", 60f);
    // The configs are listed from high memory to low. With a 60 s length, memory 1 - t/60 reaches
    // 0.75 at 15 s, 0.5 at 30 s and 0.25 at 45 s. The middle entry holds no voices, and the first
    // holds a null beside its one voice.
    Set(dementia, "voiceConfigs", new[] {
      Config(0.75f, Voice("where-am-i", 3f, "Where am I?", "This room... I know this room."), null),
      Config(0.5f),
      Config(0.25f, Voice("who-are-you", 4f, "Who are you?", "I should know you."), Voice("home", 3f, "I want to go home.", "Am I home?")) });

    GameObject body = Make("Player", Vector3.zero, null);
    body.AddComponent<InputController>();
    body.AddComponent<CharacterController>();
    body.AddComponent<MovementController>();
    dof = Make("PostProcess", Vector3.zero, null).AddComponent<PostProcessVolume>();
    // The volume sits on its own object, and InteractionController gets it only through this
    // serialized field.
    Set(body.AddComponent<InteractionController>(), "dofVolume", dof);
    // The camera is a child of the player at eye height, 1.6 m, the same height as the photo and
    // the radio, so a level look meets both.
    GameObject eye = Make("Camera", new Vector3(0, 1.6f, 0), body.transform);
    eye.AddComponent<Camera>();
    eye.AddComponent<CameraController>();
    player = body.transform;
    cam = eye.transform;

    photo = Make("Photo", new Vector3(0, 1.6f, 2f), null).transform;
    photo.gameObject.AddComponent<SphereCollider>().radius = 0.2f;
    // Highlight and PhotoBack are children of the photo, so they move and turn with it when it is
    // picked up.
    highlight = Make("Highlight", photo.position, photo);
    highlight.SetActive(false);
    InteractiveObject item = photo.gameObject.AddComponent<InteractiveObject>();
    Set(item, "canPickup", true);
    Set(item, "highlight", highlight);
    Set(item, "voice", Voice("photo", 4f, "That's us, at the lake.", "When was that?"));
    // The back sphere sits 0.25 m past the photo's centre with a smaller radius, so from the front
    // the photo's own 0.2 m sphere lies nearer along the view ray.
    GameObject back = Make("PhotoBack", new Vector3(0, 1.6f, 2.25f), photo); // its far side
    back.AddComponent<SphereCollider>().radius = 0.1f;
    Set(back.AddComponent<InteractionViewTrigger>(), "voice", Voice("photo-back", 3f, "'Always yours.'", "Whose writing is this?"));

    GameObject radio = Make("Radio", new Vector3(2f, 1.6f, 0), null);
    radio.AddComponent<SphereCollider>().radius = 0.3f;
    Set(radio.AddComponent<InteractiveObject>(), "voice", Voice("radio", 5f, "...and now the weather.", "Rain again tomorrow.", "Who turned this on?"));

    GameObject screen = Make("Blackout", Vector3.zero, null);
    // Blackout fades this Graphic, and the status line and the tests read the alpha of the same
    // Graphic.
    blackout = Make("Fade", Vector3.zero, screen.transform).AddComponent<Graphic>();
    Set(screen.AddComponent<Blackout>(), "img", blackout);

    GameObject voices = Make("VoiceManager", Vector3.zero, null);
    VoiceManager voice = voices.AddComponent<VoiceManager>();
    // The caption's active state is what the status line and the tests take as a subtitle being
    // shown.
    caption = Make("Caption", Vector3.zero, voices.transform);
    text = caption.AddComponent<TextMeshProUGUI>();
    Set(voice, "voiceSource", voices.AddComponent<AudioSource>());
    Set(voice, "canvasGroup", caption.AddComponent<CanvasGroup>());
    Set(voice, "text", text);
  }

  static VoicePromptConfig Config(float memoryLevel, params VoicePrompt[] voices) =>
    new VoicePromptConfig { memoryLevel = memoryLevel, voices = voices };

  // a prompt with a blank placeholder clip, its subtitles spread over the clip
  static VoicePrompt Voice(string name, float length, params string[] lines)
  {
    VoicePrompt prompt = ScriptableObject.CreateInstance<VoicePrompt>();
    prompt.name = name;
    prompt.clip = new AudioClip { name = name, length = length };
    // Subtitle i starts at i * length / count: the radio's 5 s clip with three lines gives 0, 1.67
    // and 3.33 s.
    prompt.subtitles = lines.Select((l, i) => new VoicePrompt.Subtitle { time = i * length / lines.Length, text = l }).ToArray();
    typeof(VoicePrompt).GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(prompt, null); // as the editor does
    return prompt;
  }

  static GameObject Make(string name, Vector3 position, Transform parent)
  {
    var go = new GameObject(name);
    // The parent is set first and the position second. SetParent keeps the world pose, and
    // position is then set in world space, so the object ends up at the given point whatever its
    // parent.
    go.transform.SetParent(parent);
    go.transform.position = position;
    return go;
  }

  // sets a serialized field as the scene would
  static void Set(object component, string field, object value) =>
    component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
}
