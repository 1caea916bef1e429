/*
 * Plays an opening splash as a four-step state machine: logo fade-in, a hold, logo fade-out, then
 * background fade-out. Start stops the music and locks and hides the cursor; both are released
 * only when the sequence ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroSplashHandler : MonoBehaviour
{
    public AudioSource music;
    public Image bg;
    public Image logo;

    float state; // 0 = fade in, 1 = wait for seconds, 2 = fade out, 3 = fade out background + show main menu

    float timer;

    // Start is called before the first frame update
    void Start()
    {
        music.Stop();
        Color start = Color.white;
        start.a = 0;
        logo.color = start;
        bg.color = Color.black;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Each fade changes alpha by 1 per second, so states 0, 2 and 3 each last about a second
        // and state 1 holds for 2 seconds, roughly 5 seconds in all.
        if(state == 0)
        {
            Color start = logo.color;
            start.a += Time.deltaTime;
            logo.color = start;

            if(start.a >= 1)
            {
                state++;
            }
        }
        else if(state == 1)
        {
            timer += Time.deltaTime;
            if(timer >= 2)
            {
                state++;
                timer = 0;
            }
        }
        else if(state == 2)
        {
            Color start = logo.color;
            start.a -= Time.deltaTime;
            logo.color = start;

            if(start.a <= 0)
            { 
                state++;
            }
        }
        else if(state == 3)
        {
            Color start = bg.color;
            start.a -= Time.deltaTime;
            bg.color = start;

            if(start.a <= 0)
            {
                Cursor.lockState = CursorLockMode.None;
               Cursor.visible = true;
                // Deactivating this object stops its Update, so this final step runs once, and
                // that is when the music starts.
                this.gameObject.SetActive(false);
                music.Play();
            }
        }
    }
}
