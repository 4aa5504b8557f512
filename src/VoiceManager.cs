/*
 * Plays voice prompt clips and shows their timed subtitles in a panel, through one static instance
 * set by Init. A later Init destroys the earlier instance's object, and the static calls only log
 * a warning if no instance exists. Each prompt restarts the subtitle coroutine, which hides the
 * panel once the prompt's duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VoiceManager : MonoBehaviour
{
    #region Singleton

    private static VoiceManager _instance;
    [SerializeField]
    private AudioSource voiceSource;

    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private TextMeshProUGUI text;

    public void Init()
    {
        if (_instance != null)
        {
            Destroy(_instance.gameObject);
        }
        _instance = this;
        // Passing null hides the subtitle panel at start.
        ShowSubtitles(null);
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    #endregion

    public static void TriggerVoice(VoicePrompt voicePrompt)
    {
        if (voicePrompt == null) return;

        if (_instance == null)
        {
            Debug.LogWarning("Trying to trigger voice " + voicePrompt.name + " but no VoiceManager set up yet!");
        }
        else _instance.TriggerVoiceInternal(voicePrompt);
    }
    private void TriggerVoiceInternal(VoicePrompt voicePrompt)
    {
        voiceSource.PlayOneShot(voicePrompt.clip);
        ShowSubtitles(voicePrompt);
    }
    private void ShowSubtitles(VoicePrompt voicePrompt)
    {
        canvasGroup.gameObject.SetActive(voicePrompt != null);
        if (voicePrompt != null)
        {
            // Stops an earlier prompt's coroutine so it cannot hide the panel or overwrite text
            // during the new one.
            StopAllCoroutines();
            StartCoroutine(ShowSubtitle(voicePrompt));
        }
    }

    private IEnumerator ShowSubtitle(VoicePrompt prompt)
    {
        float time = 0;
        int numSubtitle = 0;

        while (time < prompt.duration)
        {
            time += Time.deltaTime;

            // Subtitles must be sorted by time. At most one line advances per frame, so two lines
            // both due at 1.0s show on consecutive frames.
            if (numSubtitle < prompt.subtitles.Length)
            {
                if (time >= prompt.subtitles[numSubtitle].time)
                {
                    text.text = prompt.subtitles[numSubtitle].text;
                    numSubtitle++;
                }
            }

            yield return null;
        }

        canvasGroup.gameObject.SetActive(false);
    }

    public static void ShowText(string newText)
    {
        if (_instance == null)
        {
            Debug.LogWarning("Trying to trigger text " + newText + " but no VoiceManager set up yet!");
        }
        else _instance.ShowTextInternal(newText);
    }
    private void ShowTextInternal(string newText)
    {
        // A null text hides the panel, but this does not stop a running subtitle coroutine.
        canvasGroup.gameObject.SetActive(newText != null);
        text.text = newText;
    }
}
