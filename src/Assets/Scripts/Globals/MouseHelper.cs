/*
 * Reads the current mouse through the Input System, returning false or a zero vector when no mouse
 * is present, and converts its pixel position to world space with a given camera, optionally
 * flattened to z 0 or rounded to whole units.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public static class MouseHelper
{
	public static bool HoldLeft => Mouse.current != null ? Mouse.current.leftButton.isPressed : false;
	public static bool HoldMiddle => Mouse.current != null ? Mouse.current.middleButton.isPressed : false;
	public static bool HoldRight => Mouse.current != null ? Mouse.current.rightButton.isPressed : false;
	public static bool ClickedLeft => Mouse.current != null ? Mouse.current.leftButton.wasPressedThisFrame : false;
	public static bool ClickedMiddle => Mouse.current != null ? Mouse.current.middleButton.wasPressedThisFrame : false;
	public static bool ClickedRight => Mouse.current != null ? Mouse.current.rightButton.wasPressedThisFrame : false;
	public static Vector3 Position => Mouse.current != null ? (Vector3)Mouse.current.position.ReadValue() : Vector3.zero;
	/// <summary>
	/// The Vector2 pointer position becomes a Vector3 with z 0, so the conversion uses zero depth
	/// from the camera.
	/// </summary>
	public static Vector3 ScreenPosition(Camera cam) => Mouse.current != null ? cam.ScreenToWorldPoint(Mouse.current.position.ReadValue()) : Vector3.zero;
	public static Vector3 ScreenPosition2D(Camera cam) { var pos = ScreenPosition(cam); return new Vector3(pos.x, pos.y, 0); }

	public static Vector3Int ScreenPosition2DInt(Camera cam)
	{
		var screenPos = ScreenPosition(cam);
		return new Vector3Int(Mathf.RoundToInt(screenPos.x), Mathf.RoundToInt(screenPos.y), 0);
	}
}
