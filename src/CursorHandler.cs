using UnityEngine;
using UnityEngine.UI;

public class CursorHandler : MonoBehaviour
{
    public Camera mainCamera;
    public Texture2D cursorTex;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.SetCursor(cursorTex, Vector2.zero, CursorMode.Auto);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Mutes audio while the window is unfocused and restores the saved volume on return.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            // Reads saved "Volume"; if it was never saved, full volume is used.
            AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);
        }
    }
}
