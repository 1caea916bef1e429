/*
 * A UI window that shows one kind of content (image, text or an instantiated prefab) and keeps its
 * frame, a 30-unit title bar and the content sized together. SetContentType builds the content and
 * sizes the frame from it, ResizeWindow grows the frame by a drag delta and refits image content,
 * and CloseWindow destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
public class WindowsPanel : MonoBehaviour
{
    public WindowContentType contentType;

    public RectTransform rectTransform;
    public RectTransform titleBar;
    public RectTransform content;
    private void SetWindowSize(Vector2 sz)
    {
        rectTransform.sizeDelta = sz;

        switch (contentType)
        {
            case WindowContentType.IMAGE:

                break;

            default:
                break;
        }
    }
    public void ResizeWindow(Vector2 delta)
    { 
        // The position shifts by half the delta before y is negated, so a downward drag enlarges
        // height; for example, delta (10,-20) moves the window by (5,-10) and grows it by (10,20).
        rectTransform.anchoredPosition = rectTransform.anchoredPosition + delta / 2;
        delta.y *= -1;
        rectTransform.sizeDelta += delta;

        titleBar.sizeDelta += new Vector2(delta.x, 0);

        switch (contentType)
        {
            case WindowContentType.IMAGE:
                Vector2 winSz = rectTransform.sizeDelta;
                Vector2 spriteSize = content.GetComponent<Image>().sprite.rect.size;
                // If the area below the title bar is smaller than the sprite on either axis, the
                // content fills that area. For example, a 200x130 window with a 256x128 sprite
                // gives content of 200x100.
                if (winSz.x < spriteSize.x || winSz.y - 30 < spriteSize.y)
                {
                    winSz.y -= 30;
                    content.sizeDelta = winSz;
                }
                else
                    content.sizeDelta = spriteSize;
                break;
        }
    }
    public void MinimizeWindow()
    {

    }
    public void MaximizeWindow()
    { 
    }

    public void CloseWindow()
    {this.gameObject.SetActive(false); Destroy(this.gameObject); }

    public void SetContentType(WindowContentType type, System.Object data)
    {
        contentType = type;
        switch (type)
        {
            case WindowContentType.IMAGE:
                Sprite sp = data as Sprite;
                Image cont = content.gameObject.AddComponent<Image>();
                cont.sprite = sp;
                cont.preserveAspect = true;
                cont.SetNativeSize();

                // After SetNativeSize the content matches the sprite, and the frame adds 30 in
                // height for the title bar.
                Vector2 sz = cont.rectTransform.sizeDelta;
                sz.y += 30;
                rectTransform.sizeDelta = sz;
                titleBar.sizeDelta = new Vector2(sz.x, 30);

                break;
            case WindowContentType.TEXT:
                string txt = data as string;
                Text contTXT = content.gameObject.AddComponent<Text>();
                contTXT.text = txt;
                contTXT.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
                break;
            case WindowContentType.PREFAB_CONTAINER:
                GameObject go = Instantiate(data as GameObject, parent: content);
                // Later resizing targets the new instance, not the original content.
                content = go.GetComponent<RectTransform>();
                break;
            default:
                break;
        }
    }

    public void Start()
    {

        rectTransform = GetComponent<RectTransform>();
    }
}
