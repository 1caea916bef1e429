using UnityEngine;

/// <summary>
/// Builds the map's tiles: BuildGrid makes one tile from pf_MapTilePrefab for each cell of
/// dimensions under MapTileParent. Start and Update do nothing.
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
        mapTiles = new GameObject[(int)dimensions.x, (int)dimensions.y];
        for (int x = 0; x < (int)dimensions.x; x++)
        {
            for (int y = 0; y < (int)dimensions.y; y++)
            {
                GameObject tile = Instantiate(pf_MapTilePrefab, MapTileParent.transform);
                tile.GetComponent<MapTile>().mapCoord = new Vector2Int(x, y);
                tile.GetComponent<MapTile>().map_Navigator = GetComponent<Map_Navigator>();
                GetComponent<Map_Navigator>().setObjectLocation(new Vector2(x, y), tile, Vector2.one);
                mapTiles[x, y] = tile;
            }
        }
    }
}
