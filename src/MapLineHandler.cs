/*
 * Draws a path on the map as node markers joined by line segments, and keeps those objects so the
 * next call can destroy them first. Icon objects passed to addIcon are tracked separately and are
 * removed only by clearIcons.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapLineHandler : MonoBehaviour
{
    List<GameObject> nodes = new List<GameObject>();
    List<GameObject> lines = new List<GameObject>();
    List<GameObject> icons = new List<GameObject>();

    public GameObject nodeObj;
    public GameObject lineRenderer;
    public GameObject scanMapIcon;
    public GameObject inspectMapIcon;
    public GameObject drillMapIcon;
    public GameObject hibernateMapIcon;
    public GameObject errCheckMapIcon;
    public Material lineMat;

    void Start()
    {
    }


    void Update()
    {
        
    }

    /// <summary>
    /// For N points this makes N nodes and N-1 lines. For example, three points give three nodes
    /// and two lines, with line i joining path[i-1] to path[i].
    /// </summary>
    public void drawPath(List<Vector3> path)
    {
        foreach (GameObject node in nodes)
        {
            Destroy(node);
        }
        nodes.Clear();
        foreach (GameObject line in lines)
        {
            Destroy(line);
        }
        lines.Clear();

        // A null or empty path still clears the previous drawing.
        if (path == null || path.Count == 0)
            return;

        GameObject newNode = Instantiate(nodeObj);
        // The first node goes under this object's parent and keeps its prefab scale, while later
        // nodes go under this object with their scale reset to one.
        newNode.transform.SetParent(transform.parent);
        newNode.transform.position = path[0];
        nodes.Add(newNode);

        for (int i = 1; i < path.Count; i++)
        {
            newNode = Instantiate(nodeObj);
            newNode.transform.SetParent(transform);
            newNode.transform.position = path[i];
            newNode.transform.localScale = new Vector3(1, 1, 1);
            nodes.Add(newNode);

            GameObject newLine = Instantiate(lineRenderer.gameObject);
            newLine.GetComponent<LineRenderer2D>().mapObj = MapData.mapNavigator.gameObject;
            newLine.transform.SetParent(transform);
            newLine.GetComponent<LineRenderer2D>().start = path[i-1];
            newLine.GetComponent<LineRenderer2D>().end = path[i];
            newLine.GetComponent<LineRenderer2D>().doDrawLine();
            lines.Add(newLine);
        }
    }

    public void clearIcons()
    {
        foreach(GameObject icon in icons)
        {
            Destroy(icon);
        }
        icons.Clear();
    }

    public void addIcon(GameObject icon)
    {
        icons.Add(icon);
    }
}
