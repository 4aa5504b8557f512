/*
 * Keeps one Blackout as a static instance so any code can fade a full-screen graphic to a colour.
 * Init must have run before Fade, which goes through the stored instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blackout : MonoBehaviour
{
    #region Singleton

    private static Blackout _instance;
    [SerializeField]
    private Graphic img;

    public void Init()
    {
        if (_instance != null)
        {
            Destroy(_instance.gameObject);
        }
        _instance = this;

        img.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    #endregion

    public static void Fade(Color col, float alphaA, float alphaB, float duration)
    {
        _instance.FadeInternal(col, alphaA, alphaB, duration);
    }

    private void FadeInternal(Color col, float alphaA, float alphaB, float duration)
    {
        // The start colour and alpha go on the renderer first, so CrossFadeAlpha tweens from
        // alphaA to alphaB over duration seconds in scaled time.
        img.canvasRenderer.SetColor(col);
        img.canvasRenderer.SetAlpha(alphaA);
        img.CrossFadeAlpha(alphaB, duration, false);
    }
}
