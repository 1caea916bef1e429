using UnityEngine;

/// <summary>
/// Holds references for grid construction; BuildGrid, Start and Update do nothing, so none of these
/// fields are used by this class.
/// </summary>
public class ClickableGridBuilder : MonoBehaviour
{
    public Vector2 dimensions;
    Vector2 oldDimensions;
    GameObject[,] mapTiles;
    public bool deleteChildrenOnBuild = true;
    public bool preserveDataFromCurrentGrid = true;
    public GameObject pf_MapTilePrefab;
    public GameObject GridRendererPrefab;
    public GameObject MapTileParent;
    public GameObject RoverLocationIconPrefab;
    public GameObject TileButtonPrefab;
    public GameObject LineHandler;
    public GameObject ParticleFXLayer;
    public GameObject Tooltip;
    public UICommandList commandList;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BuildGrid()
    {
    }
}
