/*
 * Keeps a transform within the main camera's view widened by margins, either clamping it at an
 * edge or wrapping it to the opposite side, and raises a sprite above its siblings in a container
 * by sorting order.
 */
using UnityEngine;

public static class ScreenHelper
{
	public static void PreventOutOfScreen(Transform t, float marginX, float marginY)
	{
		var cam = Camera.main;

		if (t.position.x > cam.Right() + marginX) t.SetX(cam.Right() + marginX);
		else if (t.position.x < cam.Left() - marginX) t.SetX(cam.Left() - marginX);

		if (t.position.y > cam.Top() + marginY) t.SetY(cam.Top() + marginY);
		else if (t.position.y < cam.Bottom() - marginY) t.SetY(cam.Bottom() - marginY);
	}

	public static void LoopInScreen(Transform t, float marginX, float marginY)
	{
		var cam = Camera.main;

		if (t.position.x > cam.Right() + marginX) t.SetX(cam.Left() - marginX);
		else if (t.position.x < cam.Left() - marginX) t.SetX(cam.Right() + marginX);

		if (t.position.y > cam.Top() + marginY) t.SetY(cam.Bottom() - marginY);
		else if (t.position.y < cam.Bottom() - marginY) t.SetY(cam.Top() + marginY);
	}

	public static void PutOnTop(SpriteRenderer sprite, GameObject container)
	{
		SpriteRenderer renderer;
		var maxSortOrder = 0;

		// Each direct child's first SpriteRenderer with a positive order drops by one and is
		// counted; e.g. orders 1, 2, 0 become 0, 1, 0 and the sprite gets 3.
		foreach (Transform t in container.transform)
		{
			renderer = t.GetComponentInChildren<SpriteRenderer>();
			if (renderer != null && renderer.sortingOrder > 0)
			{
				renderer.sortingOrder--;
				maxSortOrder++;
			}
		}

		sprite.sortingOrder = maxSortOrder + 1;
	}
}
