/*
 * Runs a radial context menu over the hovered map tile. Holding the left button past
 * secondsToOpenCtxMenuByHold, or starting a drag, opens four icons around the tile. While
 * dragging, the icon whose direction best matches the pointer is highlighted. Ending the drag
 * issues a scan or move command, opens the tile's latest report, or cancels. The pointerDown,
 * ctxMenuInitialized and dragStarted flags pass state between the pointer callbacks, and
 * middle-button drags go to Map_Navigator for panning.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TileButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public Map_Navigator mapNav;
    public UICommandList cmdList;
    public GameObject tooltip;
    public Image imgMove;
    public Image imgScan;
    public Image imgReport;
    public Image imgCancel;

    /// <summary>
    /// These offsets place the icons and also serve as the direction vectors for choosing one; all
    /// are 100 long, so their dot products differ only by angle.
    /// </summary>
    Vector2 moveDisplacement = new Vector2(-100, 0);
    Vector2 scanDisplacement = new Vector2(0, 100);
    Vector2 reportDisplacement = new Vector2(100, 0);
    Vector2 cancelDisplacement = new Vector2(0, -100);
    public float iconScale = .75f;
    public float secondsToOpenCtxMenuByHold = 0.2f;
    Vector2 dragInitMousePos;

    private bool ctxMenuOpen = false; //true = context menu is open
    /// <summary>
    /// Set once the menu opens, so a held button does not reopen it each frame and a button release
    /// knows there is a menu to close.
    /// </summary>
    private bool ctxMenuInitialized = false;
    private bool pointerDown = false; //signfies if left click is being held
    private bool dragStarted = false; //whether the dragging action has begun or not
    private float pdownTimer = 0f;

    // Start is called before the first frame update
    void Start() {
        imgMove.gameObject.SetActive(false);
        imgScan.gameObject.SetActive(false);
        imgReport.gameObject.SetActive(false);
        imgCancel.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        // The hold timer only advances while the button is down and no menu is open yet.
        if (pointerDown && !ctxMenuInitialized) {
            pdownTimer += Time.deltaTime;

            //if the time exceeds the specified time limit, open the context menu
            if (pdownTimer >= secondsToOpenCtxMenuByHold) {
                ActivateContextMenu();
            }
        }
    }

    /// <summary>
    /// Each press or release restarts the timer from zero, so short clicks never add up toward
    /// opening the menu.
    /// </summary>
    void TogglePointer(bool set) {
        pointerDown = set;
        pdownTimer = 0f;
    }

    void ActivateContextMenu() {
        ctxMenuOpen = true;
        ctxMenuInitialized = true;
        tooltip.SetActive(false);
        // Grid updating on mapNav is switched off while the menu is open and switched back on when
        // it closes.
        this.mapNav.ToggleMouseGridUpdating(false);

        // The menu's origin is the world position of the hovered tile, not the mouse; icon
        // placement and direction tests both measure from it.
        dragInitMousePos = MapData.mapNavigator.MapPtToWorldPt(MapData.mapNavigator.CurrentHoveredTile);

        imgMove.gameObject.SetActive(true);
        imgScan.gameObject.SetActive(true);
        imgReport.gameObject.SetActive(true);
        imgCancel.gameObject.SetActive(true);

        // Scale is divided by the map zoom so the icons keep a steady on-screen size; at currScale
        // 2 and iconScale 0.75 each axis becomes 0.375.
        imgMove.rectTransform.localScale = (new Vector3(1f / mapNav.currScale.x, 1f / mapNav.currScale.y, 1)) * iconScale;
        imgScan.rectTransform.localScale = (new Vector3(1f / mapNav.currScale.x, 1f / mapNav.currScale.y, 1)) * iconScale;
        imgReport.rectTransform.localScale = (new Vector3(1f / mapNav.currScale.x, 1f / mapNav.currScale.y, 1)) * iconScale;
        imgCancel.rectTransform.localScale = (new Vector3(1f / mapNav.currScale.x, 1f / mapNav.currScale.y, 1)) * iconScale;

        imgMove.rectTransform.position = dragInitMousePos + moveDisplacement;
        imgScan.rectTransform.position = dragInitMousePos + scanDisplacement;
        imgReport.rectTransform.position = dragInitMousePos + reportDisplacement;
        imgCancel.rectTransform.position = dragInitMousePos + cancelDisplacement;

        // All icons start grey; OnDrag whitens the one currently aimed at.
        imgScan.color = Color.grey;
        imgMove.color = Color.grey;
        imgReport.color = Color.grey;
        imgCancel.color = Color.grey;
    }

    void DeactivateContextMenu() {
        tooltip.SetActive(true);
        this.mapNav.ToggleMouseGridUpdating(true);
        SoundHandler.handler.playClick();

        imgMove.gameObject.SetActive(false);
        imgScan.gameObject.SetActive(false);
        imgReport.gameObject.SetActive(false);
        imgCancel.gameObject.SetActive(false);

        ctxMenuOpen = false;
        ctxMenuInitialized = false;

        // A hold followed by a release with no drag only closes the menu and issues nothing.
        if(!dragStarted){
            return;
        }
        
        // get directions & normalise them
        Vector2 directionToMouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - dragInitMousePos;
        // After normalising, each dot product equals 100 times the cosine of the angle to that
        // icon. Example: a pointer straight above the origin gives scan 100, move 0, report 0,
        // cancel -100, so scan wins.
        directionToMouse.Normalize();

        // get dot products between normalised directions
        float dotScan = Vector2.Dot(scanDisplacement, directionToMouse);
        float dotMove = Vector2.Dot(moveDisplacement, directionToMouse);
        float dotReport = Vector2.Dot(reportDisplacement, directionToMouse);
        float dotCancel = Vector2.Dot(cancelDisplacement, directionToMouse);

        // choose biggest element, execute its command
        float maxDot = Mathf.Max(dotScan, Mathf.Max(dotMove, Mathf.Max(dotReport, dotCancel)));
        // Ties go to scan, then move, then report; when cancel wins, no branch matches and nothing
        // is issued.
        if (maxDot == dotScan) {
            //scan command
            cmdList.CreateVectorCommandWithValues(RoverCommandType.DATA_CAPTURE, mapNav.mouseGridPos);
            // After queuing the command, the taskbar switches to its COMMAND panel.
            UITaskbar.inst.SetActivePanel(TaskbarPanel.COMMAND);
        }
        else if (maxDot == dotMove) {
            //move command
            cmdList.CreateVectorCommandWithValues(RoverCommandType.MOVEMENT, mapNav.mouseGridPos);
            UITaskbar.inst.SetActivePanel(TaskbarPanel.COMMAND);
        }
        else if (maxDot == dotReport) {
            //report command
            MapDataTile mapDataTile = MapData.map[mapNav.mouseGridPos.x, mapNav.mouseGridPos.y];

            // A tile with no recorded information (null or empty list) only prints a message.
            if (mapDataTile.recordedInformation == null || mapDataTile.recordedInformation.Count == 0) {
                print("No information for this tile!");
            }
            else {
                // The last key in the list, the most recently recorded one, decides which report
                // opens.
                InfoArchiveKey key = mapDataTile.recordedInformation[mapDataTile.recordedInformation.Count - 1];

                //get information corresponding to the key, and figure out which report it is associated with.
                InformationType type = InformationArchive.inst.RetrieveInformation(key);

                // The report comes from the information's associated report key, at the position
                // the archive key stores.
                Inbox.inst.OpenReport(type.assocReportKey, key.reportPositionIndex);
            }
        }

        this.mapNav.ToggleMouseGridUpdating(true);
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        // make sure pan doesn't start the hold timer
        if (eventData.button == PointerEventData.InputButton.Middle) return;
        TogglePointer(true);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
        TogglePointer(false);

        // A release after a hold-opened menu with no drag closes the menu here; releases during a
        // drag are left to OnEndDrag.
        if (!dragStarted && ctxMenuInitialized) {
            DeactivateContextMenu();
        }
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData) {
        // make sure pan doesn't trigger context menu
        if (eventData.button == PointerEventData.InputButton.Middle) return;

        // Dragging stops the hold timer, and the menu opens at once if the hold had not already
        // opened it.
        TogglePointer(false);

        if (!ctxMenuInitialized) {
            ActivateContextMenu();
        }

        // This flag tells DeactivateContextMenu to read the drag direction and carry out the
        // chosen action.
        dragStarted = true;
    }

    void IDragHandler.OnDrag(PointerEventData eventData) {
        // handle pan drags
        if (eventData.button == PointerEventData.InputButton.Middle) {
            mapNav.OnDrag(eventData);
            return;
        }

        // The highlight uses the event's screen position measured from the menu origin, and the
        // same dot-product rule as the final choice.
        Vector2 directionToMouse = eventData.position - dragInitMousePos;
        directionToMouse.Normalize();

        // get dot products between normalised directions
        float dotScan = Vector2.Dot(scanDisplacement, directionToMouse);
        float dotMove = Vector2.Dot(moveDisplacement, directionToMouse);
        float dotReport = Vector2.Dot(reportDisplacement, directionToMouse);
        float dotCancel = Vector2.Dot(cancelDisplacement, directionToMouse);

        // choose biggest element, enlarge its icon
        float maxDot = Mathf.Max(dotScan, Mathf.Max(dotMove, Mathf.Max(dotReport, dotCancel)));
        // Unlike the final choice, cancel is the fallback here, so some icon is always
        // highlighted.
        if (maxDot == dotScan) {
            // The hover sound plays only when the highlight moves to a new icon, detected by that
            // icon not yet being white.
            if(imgScan.color != Color.white) {
                SoundHandler.handler.playMouseOver();
            }
            imgScan.color = Color.white;
            imgMove.color = Color.grey;
            imgReport.color = Color.grey;
            imgCancel.color = Color.grey;
        }
        else if (maxDot == dotMove) {
            if(imgMove.color != Color.white) {
                SoundHandler.handler.playMouseOver();
            }
            imgScan.color = Color.grey;
            imgMove.color = Color.white;
            imgReport.color = Color.grey;
            imgCancel.color = Color.grey;
        }
        else if (maxDot == dotReport) {
            if(imgReport.color != Color.white) {
                SoundHandler.handler.playMouseOver();
            }
            imgScan.color = Color.grey;
            imgMove.color = Color.grey;
            imgReport.color = Color.white;
            imgCancel.color = Color.grey;
        }
        else {
            if(imgCancel.color != Color.white) {
                SoundHandler.handler.playMouseOver();
            }
            imgScan.color = Color.grey;
            imgMove.color = Color.grey;
            imgReport.color = Color.grey;
            imgCancel.color = Color.white;
        }
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData) {
        // handle pan drags
        if (eventData.button == PointerEventData.InputButton.Middle) {
            mapNav.OnEndDrag(eventData);
            return;
        }

        tooltip.SetActive(true);
        DeactivateContextMenu();
        // Cleared only after DeactivateContextMenu, which needs it still true to carry out the
        // chosen action.
        dragStarted = false;
    }
}
