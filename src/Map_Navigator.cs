using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Runs in edit mode too, so Update checks Application.isPlaying and the coordinate helpers fall
/// back to ClickableGridBuilder dimensions outside play.
/// </summary>
[ExecuteInEditMode]
public class Map_Navigator : MonoBehaviour, IScrollHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// True only while a middle-button drag is panning the map; the hover code then parks the tile
    /// button off screen instead of hiding it.
    /// </summary>
    private bool scrolling = false;

    [Header("Configurations")]

    public float minScale = 1.0f;
    /// <summary>
    /// Set in the inspector as a power of two over minScale: Start turns a value of 5 into minScale
    /// * 32.
    /// </summary>
    public float maxScale = 5.0f;
    /// <summary>
    /// Each scroll step multiplies scale by scaleSpeed raised to the delta, so 0.5 with delta 1
    /// halves the scale and delta -1 doubles it.
    /// </summary>
    public float scaleSpeed = 0.5f;
    /// <summary>
    /// Holds the unclamped scale last requested by zoomMap, which may lie outside
    /// minScale..maxScale.
    /// </summary>
    public Vector2 currScale = Vector2.zero;
    public float panSpeed = 1.0f;

    public Vector2Int CurrentHoveredTile
    {
        get;
        private set;
    }
    
    
    [Header("GameObjects")]

    private bool mouseGridUpdating = true;

    public GameObject RoverLocationIcon;
    public Vector2 RoverIconDimensions = new Vector2(0.2f,0.2f);

    public GameObject TileButton;
    public GameObject GridRenderer;
    public GameObject MapMask;
    public List<BuffInfliction> buffInflictions = new List<BuffInfliction>();
    public GameObject HoveringText;
    public Vector2Int mouseGridPos = Vector2Int.zero;

    // private variables
    private RectTransform rectTransform;
    private Vector2 mapDimensions;
    public MapLineHandler mapLineHandler;

    /// <summary>
    /// Order matters: rectTransform must be set before updateMap and zoomMap use it, and maxScale
    /// must be read as an exponent before it is overwritten.
    /// </summary>
    private void Start()
    {
        // gets rect transform for this object
        rectTransform = gameObject.GetComponent<RectTransform> ();
        // get this maps parent rect transform
        RectTransform parentRect = transform.parent.GetComponent<RectTransform> ();

        // sets the mimimum scale
        minScale = Mathf.Min (parentRect.rect.width/rectTransform.rect.width, parentRect.rect.height/rectTransform.rect.height);
        
        // sets the max scale; only in play mode, so edit-mode runs do not compound the serialized
        // exponent
        if (Application.isPlaying) maxScale = minScale * Mathf.Pow(2,maxScale);

        // gets this objects dimensions
        mapDimensions = rectTransform.sizeDelta;

        updateMap();

        // Registers this instance so MapData.mapNavigator does not have to search the scene.
        MapData.mapNavigator = this;

        // A zero delta leaves the scale factor at 1 but still clamps scale to the new range and
        // re-clamps the position.
        zoomMap(0);
    }
    public void Update()
    {
        if (Application.isPlaying == false)
        {
            return;
        }
        // Hover and highlight are frozen while any full-screen overlay is open.
        if (CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().PauseMenu.activeSelf == true)
        {
            return;
        }
        if (CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().SocialMediaScreen.activeSelf == true)
        {
            return;
        }
        if (CommandExecutionSystem.CommandExecutor.GetComponent<CommandExecutionSystem>().SummaryScreen.activeSelf == true)
        {
            return;
        }
        
        if (TileButton != null && mouseGridUpdating == true)
        {
            TileButton.transform.position = Input.mousePosition;

            // Gives fractional tile coordinates measured from the map's bottom-left, e.g. 3.7
            // means 70% across tile 3.
            var gridPos = ScreenPointToMapPoint(Input.mousePosition);

            mouseGridPos.x = (int)gridPos.x;
            mouseGridPos.y = (int)gridPos.y;

            // only highlights tiles within the map
            if (gridPos.x > 0 && gridPos.x < MapData.dimensions.x &&
                gridPos.y > 0 && gridPos.y < MapData.dimensions.y &&
                MapMask.GetComponent<Image>().Raycast(Input.mousePosition,null) == true && CommandExecutionSystem.isExecuting == false)
            {
                // stores mouse hover location before it's updated
                Vector2Int mouseHoverBefore = CurrentHoveredTile;

                // stores mouse hover location on map
                CurrentHoveredTile = new Vector2Int(Mathf.FloorToInt(gridPos.x),Mathf.FloorToInt(gridPos.y));

                // checks if too far from center of grid square
                if (Mathf.Abs(gridPos.x - (CurrentHoveredTile.x + 0.5f)) <= 0.45f)
                {
                    if (Mathf.Abs(gridPos.y - (CurrentHoveredTile.y + 0.5f)) <= 0.45f)
                    {
                        // activates the clickable tile object
                        TileButton.SetActive(true);

                        // sets the clickable tile object's position to mouse grid hover position
                        TileButton.GetComponent<RectTransform>().position = MapData.map[CurrentHoveredTile.x,CurrentHoveredTile.y].gameObject.GetComponent<RectTransform>().position;
                        


                        // The hover sound plays only when the hovered tile changes, not on every
                        // frame over the same tile.
                        if (CurrentHoveredTile != mouseHoverBefore)
                        {
                            SoundHandler.handler.playMouseOver();
                        }
                        
                        
                        
                        return;
                    }
                    else
                    {
                        // unhighlights the tile if the tile is null
                        if (scrolling == true)
                        {
                            // Moved off screen rather than deactivated, presumably so it stays
                            // active and keeps receiving input during the drag.
                            TileButton.GetComponent<RectTransform>().position = new Vector3(-10000,-10000,-10000);
                        }
                        else
                        {
                            // int.MaxValue marks "no tile hovered" so that re-entering any real
                            // tile counts as a change for the hover sound.
                            CurrentHoveredTile = new Vector2Int(int.MaxValue,int.MaxValue);
                        }
                        

                        if (scrolling == false)
                        {
                            TileButton.SetActive(false);
                        }
                        
                    }
                }
                else
                {
                    // unhighlights the tile if the tile is null
                    if (scrolling == true)
                    {
                        TileButton.GetComponent<RectTransform>().position = new Vector3(-10000,-10000,-10000);
                    }
                    else
                    {
                        CurrentHoveredTile = new Vector2Int(int.MaxValue,int.MaxValue);
                    }
                    

                    if (scrolling == false)
                    {
                        TileButton.SetActive(false);
                    }
                    
                }
            }
            else
            {
                // unhighlights the tile if the tile is null
                if (scrolling == true)
                {
                    TileButton.GetComponent<RectTransform>().position = new Vector3(-10000,-10000,-10000);
                }
                else
                {
                    CurrentHoveredTile = new Vector2Int(int.MaxValue,int.MaxValue);
                }
                

                if (scrolling == false)
                {
                    TileButton.SetActive(false);
                }
            }
        }
    }

    public void updateMap()
    {
        // Puts the rover icon at the center of its current tile.
        RoverLocationIcon.transform.position = MapPtToWorldPt(RoverStateManager.currentWorldPosition);

        // weather event icons
        foreach (WeatherEvent wev in WeatherSystem.weatherEvents)
        {
            if (wev != null)
            {
                setObjectLocation(wev.worldPosition, wev.gameObject, new Vector2(1,1));
            }
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Middle)
        {
            scrolling = true;
            Cursor.visible = false;

            // Pan distance follows the pointer delta in pixels scaled by panSpeed;
            // CorrectMapPosition then clamps it.
            rectTransform.localPosition = rectTransform.localPosition + new Vector3(data.delta.x, data.delta.y) * panSpeed;
            CorrectMapPosition();
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Middle)
        {
            Cursor.visible = true;
            scrolling = false;
        }
    }

    public void OnScroll(PointerEventData data)
    {
        // zooms into the map when the mouse is scrolling
        zoomMap(data.scrollDelta.y);
    }

    /// <summary>
    /// Keeps the scaled map covering the parent: the allowed offset is half of how far the scaled
    /// map exceeds the parent, and 0 when it is smaller.
    /// </summary>
    private void CorrectMapPosition()
    {
        // get this map's parent rect transform
        RectTransform parentRect = transform.parent.GetComponent<RectTransform> ();

        // calculates x and y corner borders
        float cornerX = Mathf.Max((rectTransform.localScale.x * rectTransform.rect.width - parentRect.rect.width)*0.5f,0);
        // Example: width 1000 at scale 2 inside a 1200-wide parent gives a corner of (2000 - 1200)
        // * 0.5 = 400, so x stays in -400..400.
        float cornerY = Mathf.Max((rectTransform.localScale.y * rectTransform.rect.height - parentRect.rect.height)*0.5f,0);

        // corrects map position to be within the bounds
        rectTransform.localPosition = new Vector3(Mathf.Max(Mathf.Min(cornerX,rectTransform.localPosition.x),-cornerX),Mathf.Max(Mathf.Min(cornerY,rectTransform.localPosition.y),-cornerY),0);
    }

    /*  pos: the grid location
     *  obj: the object to move into position
     *  szMult: the multiplier of the object's size
     */
    public void setObjectLocation (Vector2 pos, GameObject obj, Vector2 szMult)
    {
        // Fraction of the map taken by one tile on each axis, used as normalized anchor units.
        float offsetx = 1.0f/GetComponent<ClickableGridBuilder>().dimensions.x;
        float offsety = 1.0f/GetComponent<ClickableGridBuilder>().dimensions.y;

        // Offsets are zeroed first so the object fills exactly the anchor box set below.
        obj.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        obj.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        obj.GetComponent<RectTransform>().anchorMin = new Vector2(pos.x * offsetx, pos.y * offsety);
        obj.GetComponent<RectTransform>().anchorMax = obj.GetComponent<RectTransform>().anchorMin + new Vector2(offsetx,offsety); 

        

        // After the anchors are set, the size is scaled by szMult relative to one tile's size in
        // map pixels; 1,1 gives exactly one tile.
        obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,szMult.x * mapDimensions.x / GetComponent<ClickableGridBuilder>().dimensions.x);
        obj.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,szMult.y * mapDimensions.y / GetComponent<ClickableGridBuilder>().dimensions.y);
    }

    /*  mapPt: a point between [0 , x dimension] for x
     *         and [0 , y dimension] for y
     */
    public Vector2 MapPtToWorldPt(Vector2 mapPt)
    {
        // offset to tile center instead of tile corner
        mapPt += new Vector2(0.5f,0.5f);

        // get local corners coordinates of rect transform
        Vector3[] localCorners = new Vector3[4];
        // Recomputed on every call so the result follows the current pan and zoom.
        gameObject.GetComponent<RectTransform>().GetWorldCorners(localCorners);

        // gets the bounding box in local coordinates
        Vector2 bottomleft  = new Vector2(float.MaxValue,float.MaxValue);
        Vector2 topright    = new Vector2(float.MinValue,float.MinValue);
        for (int i = 0; i < 4; i++)
        {
            // min x
            if (localCorners[i].x < bottomleft.x) bottomleft.x = localCorners[i].x;
            // min y
            if (localCorners[i].y < bottomleft.y) bottomleft.y = localCorners[i].y;

            // max x
            if (localCorners[i].x > topright.x) topright.x = localCorners[i].x;
            // max y
            if (localCorners[i].y > topright.y) topright.y = localCorners[i].y;
        }

        // lerps for x
        mapPt.x = mapPt.x/MapData.dimensions.x;
        // lerps for y
        mapPt.y = mapPt.y/MapData.dimensions.y;


        // lerp position
        Vector2 retPt = Vector2.zero;
        // Linear in both axes, which relies on the map not being rotated.
        retPt.x = Mathf.Lerp(bottomleft.x, topright.x, mapPt.x);
        retPt.y = Mathf.Lerp(bottomleft.y, topright.y, mapPt.y);

        return retPt;
    }

    /*  worldPt: a point on the unity world space
    */
    public Vector2 WorldPointToMapPoint (Vector2 worldPt)
    {
        // get local corners coordinates of rect transform
        Vector3[] localCorners = new Vector3[4];
        gameObject.GetComponent<RectTransform>().GetWorldCorners(localCorners);

        // gets the bounding box in local coordinates
        Vector2 bottomleft = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 topright = new Vector2(float.MinValue, float.MinValue);
        for (int i = 0; i < 4; i++)
        {
            // min x
            if (localCorners[i].x < bottomleft.x) bottomleft.x = localCorners[i].x;
            // min y
            if (localCorners[i].y < bottomleft.y) bottomleft.y = localCorners[i].y;

            // max x
            if (localCorners[i].x > topright.x) topright.x = localCorners[i].x;
            // max y
            if (localCorners[i].y > topright.y) topright.y = localCorners[i].y;
        }

        Vector2 mapPt = new Vector2();
        // Divides by the world width of the map, which would be zero if the map were collapsed to
        // zero size.
        mapPt.x = (worldPt.x - bottomleft.x) / (topright.x - bottomleft.x);
        mapPt.y = (worldPt.y - bottomleft.y) / (topright.y - bottomleft.y);

        if (Application.isPlaying == false)
        {
            mapPt.x *= gameObject.GetComponent<ClickableGridBuilder>().dimensions.x;
            mapPt.y *= gameObject.GetComponent<ClickableGridBuilder>().dimensions.y;
        }
        else
        {
            mapPt.x *= MapData.dimensions.x;
            mapPt.y *= MapData.dimensions.y;
        }

        // Undoes the half-tile offset added in MapPtToWorldPt, so a tile center maps back to whole
        // numbers.
        mapPt -= new Vector2(0.5f,0.5f);

        return mapPt;
    }

    //  scrPt: the point in screen space
    public Vector2 ScreenPointToMapPoint (Vector2 scrPt)
    {
        Vector2 mousePosBefore = new Vector2();
        // A null camera is passed, which matches a Screen Space Overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.GetComponent<RectTransform>(), scrPt, null, out mousePosBefore);
        // corrects the mouse position for rect transform pos
        mousePosBefore -= gameObject.GetComponent<RectTransform>().rect.position;


        // Unlike WorldPointToMapPoint there is no half-tile shift, so tile n spans n..n+1 here.
        mousePosBefore.x /= (gameObject.GetComponent<RectTransform>().rect.width / GetComponent<ClickableGridBuilder>().dimensions.x);
        mousePosBefore.y /= (gameObject.GetComponent<RectTransform>().rect.height / GetComponent<ClickableGridBuilder>().dimensions.y);

        return mousePosBefore;
    }

    public HoveringTextHandler spawnHoveringText()
    {
        // Spawned on the rover icon as a child of the map, so it moves with panning.
        GameObject hvt = Instantiate(HoveringText);
        hvt.transform.SetParent(transform);
        hvt.transform.position = RoverLocationIcon.transform.position;

        return hvt.GetComponent<HoveringTextHandler>();
    }
    public void ToggleMouseGridUpdating(bool set)
    {
        mouseGridUpdating = set;
    }
    /// <summary>
    /// delta is the scroll amount; positive values multiply by scaleSpeed (a shrink when scaleSpeed
    /// is below 1).
    /// </summary>
    public void zoomMap(float delta)
    {
        // gets scale before scaling the map
        float scalePrev = rectTransform.localScale.x;

        // gets new scale
        Vector2 newScale = rectTransform.localScale * Mathf.Pow(scaleSpeed,delta);
        currScale = newScale;

        // clamps the map scale
        rectTransform.localScale = new Vector3(Mathf.Max(Mathf.Min(maxScale,newScale.x), minScale), Mathf.Max(Mathf.Min(maxScale,newScale.y), minScale), 1);

        // gets the scale after scaling the map
        float scaleDif = 1;
        // Guards against dividing by a zero starting scale.
        if (scalePrev > 0)
        {
            scaleDif = rectTransform.localScale.x/scalePrev;
        }

        // corrects the map's local position
        rectTransform.localPosition = rectTransform.localPosition * scaleDif;

        CorrectMapPosition();
    }

    public void tileClicked()
    {
        if (TileButton != null)
        {
            if (TileButton.activeSelf == true)
            {
                // Only reports a click while a tile is actually highlighted.
                UnityEngine.Debug.Log("Clicked on Tile: " + CurrentHoveredTile);
                SoundHandler.handler.playClick();
            }
        }
    }
}
