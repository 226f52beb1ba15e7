/*
 * Scans tilemaps for tile-level queries. RemoveTilesBySprites walks every cell in the tilemap's
 * bounds and clears cells whose sprite is in, or not in, a given list. It collects the positions
 * first and clears them after the scan. GetTilePos samples a rectangle every two units around the
 * area's rounded position and checks each tilemap in turn. It returns cell centres that are empty,
 * occupied, or hold one of the given sprites, depending on the filter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public static class TilemapParser
{
    public static void RemoveTilesBySprites(Tilemap tilemap, Sprite[] sprites, TileMapRemoveMode mode)
    {
        var list = new List<Vector3Int>();

        var bounds = tilemap.cellBounds;

        // Max bounds are exclusive, so the loops cover exactly the cells in cellBounds.
        for (var x = bounds.xMin; x < bounds.xMax; x++)
        {
            for (var y = bounds.yMin; y < bounds.yMax; y++)
            {
                var tilePos = new Vector3Int(x, y, 0);
                var spr = tilemap.GetSprite(tilePos);

                // Cells with no sprite are never removed in either mode.
                if (spr == null) continue;
                var matchingSprite = true;

                // In MatchingSprites mode a sprite listed twice adds the same position twice.
                foreach (var sprite in sprites)
                {
                    if (sprite != spr) continue;

                    if (mode == TileMapRemoveMode.UnmatchingSprites)
                    {
                        matchingSprite = false;
                    }
                    else if (mode == TileMapRemoveMode.MatchingSprites)
                    {
                        list.Add(tilePos);
                    }
                }

                // UnmatchingSprites removes cells whose sprite matches none of the list.
                if (mode == TileMapRemoveMode.UnmatchingSprites && matchingSprite)
                {
                    list.Add(tilePos);
                }
            }
        }

        foreach (var v in list)
        {
            tilemap.SetTile(v, null);
        }
    }

    public static List<Vector2> GetTilePos(RectTransform area, TileFilter filter, Sprite[] onlyWithSprites = null, params Tilemap[] tilemaps)
    {
        const int gridSize = 2;
        var points = new List<Vector2>();

        // The rounded area position acts as the origin, and the rect bounds are offsets from it.
        var areaCenter = new Vector2Int(Mathf.RoundToInt(area.position.x), Mathf.RoundToInt(area.position.y));

        for (var x = Mathf.RoundToInt(area.rect.xMin); x < Mathf.RoundToInt(area.rect.xMax); x += gridSize)
        {
            for (var y = Mathf.RoundToInt(area.rect.yMin); y < Mathf.RoundToInt(area.rect.yMax); y += gridSize)
            {
                var position = areaCenter + new Vector2(x, y);
                var notFree = false;
                var droppables = false;
                Vector3 finalPos = Vector3.zero;

                // Null tilemaps are skipped, and the first tilemap with a tile at the point
                // decides the cell.
                foreach (var t in tilemaps)
                {
                    if (!t) continue;

                    var cell = t.layoutGrid.WorldToCell(position);
                    // Offsets the cell corner by one unit on each axis, its centre when cells are
                    // two units wide.
                    finalPos = t.layoutGrid.CellToWorld(cell) + new Vector3(gridSize / 2f, gridSize / 2f);

                    if (t.GetTile(cell) != null)
                    {
                        if (onlyWithSprites != null)
                        {
                            foreach (var sp in onlyWithSprites)
                            {
                                if (t.GetSprite(cell) != sp) continue;
                                droppables = true;
                                break;
                            }
                        }

                        notFree = true;
                        break;
                    }
                }

                // PickSprite only succeeds when onlyWithSprites is given and the occupied cell's
                // sprite is in it.
                if (filter == TileFilter.PickEmpty && !notFree || (filter == TileFilter.PickSprite && droppables) || (filter == TileFilter.PickOccupied && notFree))
                    points.Add(finalPos);
            }
        }

        return points;
    }
}
