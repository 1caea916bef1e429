/*
 * Shows an end-of-week card each time this object is enabled. OnEnable writes the week heading
 * from the current day and days per week, locks and hides the cursor, and makes every child Image
 * and Text transparent. Update then fades them in, waits, and finally switches on the social media
 * results screen and starts it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndOfWeekHandler : MonoBehaviour {

    float timer;

    public GameObject SocialMediaScreen;

    public Text txt;

    // Start is called before the first frame update
    void Start() {
        
    }

    void OnEnable() {
        txt.text = "END OF WEEK " + (TimeAndHistorySystem.currentTime.day / TimeAndHistorySystem.daysPerWeek).ToString();
        timer = 0;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // make all images and texts fully transparent
        foreach(Image i in transform.GetComponentsInChildren<Image>()) {
            Color start = i.color;
            start.a = 0;
            i.color = start;
        }
        foreach(Text t in transform.GetComponentsInChildren<Text>()) {
            Color start = t.color;
            start.a = 0;
            t.color = start;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Children gain 0.5 alpha per second, so they reach full opacity after about 2 seconds.
        // From 2.5 to 4 seconds nothing changes, which gives a short hold before the results
        // screen.
        timer += Time.deltaTime;

        // bring up the screen
        if(timer <= 2.5) {
            // fade all images in
            foreach(Image i in transform.GetComponentsInChildren<Image>()) {
                Color start = i.color;
                start.a += Time.deltaTime / 2;
                i.color = start;
            }
            foreach(Text t in transform.GetComponentsInChildren<Text>()) {
                Color start = t.color;
                start.a += Time.deltaTime / 2;
                t.color = start;
            }
        }
        else if(timer >= 4) {
            if(!SocialMediaScreen.activeSelf) {
                SocialMediaScreen.SetActive(true);
                SocialMediaScreen.GetComponent<SocialMediaResultsScreenManager>().StartSocialMediaScreen();
            }
        }
    }
}
