using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the rover's dialogue box. Each new line shows the box and its text at full alpha; a few
/// seconds later both fade out and are hidden.
/// </summary>
public class RoverDialogueHandler : MonoBehaviour
{
    public Text dialogueText;
    public float secondsShown = 5f;
    public float fadeSeconds = 1f;

    private float timer;

    public void resetTimer()
    {
        timer = 0f;
        SetAlpha(1f);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer <= secondsShown)
        {
            return;
        }
        float alpha = Mathf.Max(0f, 1f - (timer - secondsShown) / fadeSeconds);
        SetAlpha(alpha);
        if (alpha <= 0f)
        {
            dialogueText.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    private void SetAlpha(float alpha)
    {
        Color bg = GetComponent<Image>().color;
        bg.a = alpha;
        GetComponent<Image>().color = bg;
        Color txt = dialogueText.color;
        txt.a = alpha;
        dialogueText.color = txt;
    }
}
