// Stand-in for UnityEngine.Tilemaps and the grid layout (Tilemap with a dictionary of tiles, Grid, BoundsInt), written for this project's scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
	// Cells are cellSize-wide squares laid from the layout's position.
	public class GridLayout : Behaviour
	{
		public Vector3 cellSize { get; set; } = new Vector3(1, 1, 0);
		public Vector3Int WorldToCell(Vector3 position)
		{
			var p = position - transform.position;
			// Here z is always 0 and the layout's rotation and scale are ignored, whereas Unity
			// maps through the full transform.
			return new Vector3Int(Mathf.FloorToInt(p.x / cellSize.x), Mathf.FloorToInt(p.y / cellSize.y), 0);
		}
		public Vector3 CellToWorld(Vector3Int cell) => transform.position + new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, 0);
	}

	public class Grid : GridLayout { }

	public struct BoundsInt
	{
		public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }
		public Vector3Int position { get; set; }
		public Vector3Int size { get; set; }
		public int xMin => position.x;
		public int yMin => position.y;
		public int xMax => position.x + size.x;
		public int yMax => position.y + size.y;
	}
}

namespace UnityEngine.Tilemaps
{
	public abstract class TileBase : ScriptableObject { }

	public class Tile : TileBase
	{
		public Sprite sprite;
	}

	public class Tilemap : GridLayout
	{
		Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

		public GridLayout layoutGrid => GetComponentInParent<Grid>() ?? (GridLayout)this;
		public Color color { get; set; } = Color.white;

		public BoundsInt cellBounds
		{
			get
			{
				// The bounds are computed from the tiles present on every read, so they shrink
				// when tiles are removed, whereas Unity's cellBounds keeps its size until
				// CompressBounds is called.
				if (tiles.Count == 0) return new BoundsInt(Vector3Int.zero, Vector3Int.zero);
				var min = new Vector3Int(tiles.Keys.Min(c => c.x), tiles.Keys.Min(c => c.y), tiles.Keys.Min(c => c.z));
				var max = new Vector3Int(tiles.Keys.Max(c => c.x), tiles.Keys.Max(c => c.y), tiles.Keys.Max(c => c.z));
				return new BoundsInt(min, max - min + new Vector3Int(1, 1, 1));
			}
		}

		public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var t) ? t : null;
		public void SetTile(Vector3Int position, TileBase tile) { if (tile == null) tiles.Remove(position); else tiles[position] = tile; }
		public Sprite GetSprite(Vector3Int position) => (GetTile(position) as Tile)?.sprite;
	}

	public class TilemapRenderer : Renderer { }
	public class TilemapCollider2D : Collider2D { }
}
