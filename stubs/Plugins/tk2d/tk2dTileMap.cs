// Stand-in for 2D Toolkit's tk2dTileMap: a grid of tiles whose meshes live on a separate render
// data object.
using UnityEngine;

public class tk2dTileMap : MonoBehaviour
{
	public GameObject renderData;
	public int width = 128;
	public int height = 128;
	/// <summary>
	/// Size of one tile in local units (2D Toolkit keeps it in the map's data asset).
	/// </summary>
	public Vector3 tileSize = new Vector3(1F, 1F, 1F);

	private void Awake()
	{
		if (renderData == null)
		{
			renderData = new GameObject(name + " render Data");
		}
	}
}
