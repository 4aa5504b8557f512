// Stand-in for the Unity engine's UI, TextMeshPro and post-processing, not those packages.
using System.Collections;

namespace UnityEngine
{
  public class CanvasGroup : Behaviour { }

  public class CanvasRenderer : Component
  {
    Color color;
    public void SetColor(Color c) => color = c;
    public void SetAlpha(float alpha) => color.a = alpha;
    public float GetAlpha() => color.a;
  }
}

namespace UnityEngine.UI
{
  public class Graphic : MonoBehaviour
  {
    public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

    // tweens from the current alpha, a step each frame
    public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
    {
      // ignoreTimeScale is not read; the fade always steps by the fixed frame time.
      StopAllCoroutines();
      StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration));
    }
    IEnumerator Fade(float from, float to, float duration)
    {
      for (float t = 0f; t < duration; )
      {
        yield return null;
        t += Time.deltaTime;
        canvasRenderer.SetAlpha(from + (to - from) * Mathf.Clamp(t / duration, 0f, 1f));
      }
    }
  }
}

namespace TMPro
{
  public class TextMeshProUGUI : UnityEngine.UI.Graphic
  {
    public string text;
  }
}

namespace UnityEngine.Rendering.PostProcessing
{
  public class PostProcessVolume : MonoBehaviour
  {
    public float weight;
  }
}
