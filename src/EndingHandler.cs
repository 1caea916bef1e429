/*
 * Runs the ending as a click-through dialogue. The intro panel fades in first and blocks all input
 * until it is fully opaque. Left clicks then reveal dialogue lines one by one with their voice
 * clips, then the ending panel, and a final click sets transitToMainMenu, which fades the ending
 * out and the background in before loading another scene. Right clicks step back through the same
 * states. Each Text is shown or hidden together with its parent panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndingHandler : MonoBehaviour {
    // Start is called before the first frame update
    public Text introText;

    [SerializeField]
    public List<Text> dialogueText;

    public List<AudioClip> dialogueVO;

    public Text endingText;

    public Text promptText;

    public Image BG;

    void Start()
    {
        // Color.white has alpha 1, so the dialogue texts are made fully opaque here, before alpha
        // is zeroed for the intro text, its panel Image and the prompt.
        Color start = Color.white;

        // Start off transparent 
        foreach(Text d in dialogueText) {
            d.color = start;
        }
        start.a = 0;
        introText.color = start;
        introText.transform.parent.GetComponent<Image>().color = start;
        promptText.color = start;

        // Set all the stuff so that everything's errucky
        introText.gameObject.SetActive(true);
        introText.gameObject.transform.parent.gameObject.SetActive(true);
        endingText.gameObject.SetActive(false);
        endingText.gameObject.transform.parent.gameObject.SetActive(false);

        // Disable all the texts
        for(int i = 0; i < dialogueText.Count; i++) {
            dialogueText[i].gameObject.SetActive(false);
            dialogueText[i].gameObject.transform.parent.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Public flag that switches Update from dialogue input to the closing fade; it is set here
    /// when the ending panel is clicked.
    /// </summary>
    public bool transitToMainMenu = false;
    // Update is called once per frame
    void Update() {
        
        // Fades in at 0.5 alpha per second, about 2 seconds. Until alpha reaches 1 no clicks are
        // handled, and after that this branch is never entered again.
        if(introText.color.a < 1)
        {
            Color start = introText.color;
            start.a += Time.deltaTime / 2;
            introText.color = start;
            promptText.color = start;
            introText.transform.parent.GetComponent<Image>().color = start; 
        }
        else if(transitToMainMenu)
        {
            Color start = endingText.color;
            // At an eighth of alpha per second, the ending text, its panel and the prompt take
            // about 8 seconds to fade out from full opacity, while BG fades in at the same rate.
            start.a -= Time.deltaTime / 8;
            endingText.color = start;
            endingText.transform.parent.GetComponent<Image>().color = start;
            promptText.color = start;

            start = BG.color;
            start.a += Time.deltaTime / 8;
            BG.color = start;

            if(endingText.color.a <= 0)
            {
                SceneManager.LoadScene(8);
            }
        } 
        else
        {
            // After the initial intro screen, go throgh all the dialogues
            if(Input.GetMouseButtonDown(0) && introText.color.a >= 1)
            {   
                // Play click every time we progress dialogue
                SoundHandler.handler.playClick();
                if(introText.gameObject.activeSelf)
                {
                    introText.gameObject.SetActive(false);
                    introText.gameObject.transform.parent.gameObject.SetActive(false);
                    dialogueText[0].gameObject.SetActive(true);
                    dialogueText[0].gameObject.transform.parent.gameObject.SetActive(true);

                    // Play first dialogue
                    SoundHandler.handler.playRoverVO(dialogueVO[0]);
                }
                else if(endingText.gameObject.activeSelf)
                {
                    // Transit back into the main menu.
                    transitToMainMenu = true;
                }
                else
                {
                    // Dialogues stay visible once revealed, so this scan skips any active entry
                    // whose successor is already active and acts on the newest one. Example with
                    // three dialogues where 0 and 1 are shown: i = 0 finds 1 active and continues,
                    // then i = 1 reveals 2 with dialogueVO[2].
                    for(int i = 0; i < dialogueText.Count; i++)
                    {
                        if(dialogueText[i].gameObject.activeSelf)
                        {
                            // Go to the next dialogue, if there is one
                            if(i + 1 < dialogueText.Count)
                            {
                                if(!dialogueText[i+1].gameObject.activeSelf)
                                {
                                    dialogueText[i+1].gameObject.SetActive(true);

                                    // Play the vo with this.
                                    SoundHandler.handler.playRoverVO(dialogueVO[i+1]);
                                    dialogueText[i+1].gameObject.transform.parent.gameObject.SetActive(true);
                                    break;
                                }
                            }
                            else
                            {
                                // We finished all the dialogues. Set all their things to false:
                                for(int j = 0; j < dialogueText.Count; j++)
                                {
                                    dialogueText[j].gameObject.SetActive(false);
                                    dialogueText[j].gameObject.transform.parent.gameObject.SetActive(false);
                                }
                                // After the last dialogue, all of them are hidden and the ending
                                // panel appears, voiced by the last clip in dialogueVO. So
                                // dialogueVO needs at least dialogueText.Count entries, and if it
                                // has exactly that many, the ending reuses the final dialogue's
                                // clip.
                                endingText.gameObject.SetActive(true); 

                                // play the vo for this.
                                SoundHandler.handler.playRoverVO(dialogueVO[dialogueVO.Count - 1]); 
                                endingText.gameObject.transform.parent.gameObject.SetActive(true);
                                break;
                            }
                        }
                    }
                }
            } 
            else if(Input.GetMouseButtonDown(1))
            {
                // Play click every time we go back in dialogue again
                SoundHandler.handler.playClick();
                if(endingText.gameObject.activeSelf)
                {
                    endingText.gameObject.SetActive(false);
                    endingText.gameObject.transform.parent.gameObject.SetActive(false);
                    // Stepping back from the ending shows every dialogue again and calls
                    // playRoverVO for each one in order within the same frame.
                    for(int i = 0; i < dialogueText.Count; i++)
                    {
                        dialogueText[i].gameObject.SetActive(true);
                        SoundHandler.handler.playRoverVO(dialogueVO[i]);
                        dialogueText[i].gameObject.transform.parent.gameObject.SetActive(true);
                    }
                }
                else if(!introText.gameObject.activeSelf)
                {
                    // Scanning from the end finds the newest visible dialogue and hides only that
                    // one. Hiding index 0 brings back the intro without a clip; otherwise the clip
                    // of the now-newest dialogue, i - 1, plays. On the intro screen a right click
                    // only plays the click sound.
                    for(int i = dialogueText.Count - 1; i >= 0; i--)
                    {
                        if(dialogueText[i].gameObject.activeSelf)
                        {
                            dialogueText[i].gameObject.SetActive(false);
                            dialogueText[i].gameObject.transform.parent.gameObject.SetActive(false);
                            if(i == 0)
                            {
                                introText.gameObject.SetActive(true);
                                introText.gameObject.transform.parent.gameObject.SetActive(true);
                                break;
                            }
                            else
                            {
                                // play the vo for this.
                                SoundHandler.handler.playRoverVO(dialogueVO[i-1]);
                                break;
                            }
                        }
                    }
                }
            }
        }
       
    }


    /// <summary>
    /// Mutes all audio while the window is unfocused, and on return restores the saved Volume
    /// preference, or 1 if none is saved.
    /// </summary>
    public void OnApplicationFocus(bool focus) {
        if(!focus) {
            AudioListener.volume = 0;
        }
        else {
            AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);
        }
    }
}
