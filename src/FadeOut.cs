/*
 * Fades this object's Image at 0.5 alpha per second: out from opaque by default, or in from
 * transparent when fadeIn is set, each taking about 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour
{
    public bool fadeIn = false;
    private Image img;
    /// <summary>
    /// A negative value means no scene change; any value of 0 or above is passed to
    /// RoverStateManager.changeScene when the fade completes.
    /// </summary>
    public int sceneToLoadOnFade = -1;

    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
        Color loc = img.color;
        if(!fadeIn) {
            loc.a = 1;
        }
        else {
            loc.a = 0;
        }
        img.color = loc;
    }

    // Update is called once per frame
    void Update()
    {
        Color loc = img.color;
        if(!fadeIn) {
            loc.a -= Time.deltaTime / 2;
        }
        else {
            loc.a += Time.deltaTime / 2;
        }
        img.color = loc;
        if(!fadeIn){
            if(loc.a <= 0)
            {
                // Destroy takes effect after this frame's update, so the scene change below still
                // runs.
                Destroy(this.gameObject);

                if(sceneToLoadOnFade >= 0) {
                    RoverStateManager.changeScene(sceneToLoadOnFade);
                }
            }
        }
        else {
            if(loc.a >= 1) {
                if(sceneToLoadOnFade >= 0) {
                    RoverStateManager.changeScene(sceneToLoadOnFade);
                }
            }
        }
    }
}
