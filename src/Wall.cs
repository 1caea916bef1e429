/*
 * A wall that registers itself with WallHandler only during play. In edit mode it recomputes
 * worldPosition every frame from its transform through the parent's Map_Navigator.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode()]
public class Wall : MapObject
{
    public Vector2 worldPosition = new Vector2(0,0);

    [SerializeField]
    public List<Wall> neighbours = new List<Wall>();

	public Vector2Int gridPosition
    {
        get
        {
            // Flooring maps any point inside a cell to that cell, so (2.7, -0.3) gives (2, -1).
            return new Vector2Int(Mathf.FloorToInt(worldPosition.x), Mathf.FloorToInt(worldPosition.y));
        }
        set
        {
			worldPosition = new Vector2(value.x, value.y);
        }
    }

	public override void Start()
	{
		if (Application.isPlaying)
			WallHandler.addWall(this);
		base.Start();
	}

	// Update is called once per frame
	void Update()
    {
		if (!Application.isPlaying)
			worldPosition = transform.parent.GetComponent<Map_Navigator>().WorldPointToMapPoint(transform.position);
    }

    private void OnDestroy()
    {
		if (Application.isPlaying)
			WallHandler.removeWall(this);
	}
}
