using UnityEngine;
using UnityEngine.UI;

public class TweetButton : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Adds one to the displayed count; the text must already be an integer or int.Parse throws.
    /// </summary>
    public void updateText () {
        text.text = (int.Parse(text.text) + 1).ToString();
    }
}
