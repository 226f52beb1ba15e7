using DG.Tweening;
using UnityEngine;

/// <summary> Set of methods and extension methods related to an orthographic camera </summary>
public static class ExtensionsToCameraOrtho
{
    public const string TweenCameraZoom = "TweenCameraZoom";
    public const string TweenCameraMove = "TweenCameraMove";
    
    /// <summary>
    /// Bounds of the last computed camera are shared by all cameras; -1 forces a computation on the
    /// first call.
    /// </summary>
    private static float lastComputationTime = -1;
    private static Camera lastCamera;
    private static Vector3 lastPosition;
    private static float lastSize;
    private static float left;
    private static float right;
    private static float top;
    private static float bottom;

    
    #region Private static methods

    private static void ComputeCameraBounds(Camera cam)
    {
        // Recomputes on a new frame's Time.time, or on any change of camera, position or size.
        // Alternating two cameras recomputes on every switch.
        if (lastComputationTime < Time.time || cam != lastCamera || cam.transform.position != lastPosition || cam.orthographicSize != lastSize)
        {
            lastComputationTime = Time.time;
            lastCamera = cam;
            lastPosition = cam.transform.position;
            lastSize = cam.orthographicSize;
            // extents are half the bounds. Size 5 at 1920×1080 gives extents (8.89, 5), so a
            // camera at the origin spans −8.89..8.89 by −5..5. A non-orthographic camera gets zero
            // extents, and all four edges equal its position.
            left = cam.transform.position.x - OrthographicBounds(cam).extents.x;
            right = cam.transform.position.x + OrthographicBounds(cam).extents.x;
            top = cam.transform.position.y + OrthographicBounds(cam).extents.y;
            bottom = cam.transform.position.y - OrthographicBounds(cam).extents.y;
        }
    }

    #endregion
    #region Public static methods (Simple Read-Only)

    /// <summary> How many units are displayed on the screen on the bottom part? (compared to the transform
    /// position which depends on Z). </summary>
    ///
    /// <param name="cam"> The cam effected. </param>
    ///
    /// <returns> How many units are displayed on the screen. </returns>
    public static float Bottom(this Camera cam)
    {
        ComputeCameraBounds(cam);
        return bottom;
    }
    
    /// <summary> How many units are displayed on the screen on the left part? (compared to the transform
    /// position which depends on Z). </summary>
    ///
    /// <param name="cam"> The cam effected. </param>
    ///
    /// <returns> How many units are displayed on the screen. </returns>
    public static float Left(this Camera cam)
    {
        ComputeCameraBounds(cam);
        return left;
    }
    
    /// <summary> How many units are displayed on the screen on the right part? (compared to the transform
    /// position which depends on Z).. </summary>
    ///
    /// <param name="cam"> The cam effected. </param>
    ///
    /// <returns> How many units are displayed on the screen. </returns>
    public static float Right(this Camera cam)
    {
        ComputeCameraBounds(cam);
        return right;
    }
    
    /// <summary> How many meters are displayed on the screen on the top part? (compared to the transform position which depends on Z).. </summary>
    ///
    /// <param name="cam"> The cam effected. </param>
    ///
    /// <returns> How many meters are displayed on the screen. </returns>
    public static float Top(this Camera cam)
    {
        ComputeCameraBounds(cam);
        return top;
    }

    #endregion
    #region Public static methods (Simple Read-Only)

    public static Vector2 BottomLeft(this Camera cam)
    {
        return new Vector2(Left(cam), Bottom(cam));
    }

    public static Vector2 BottomRight(this Camera cam)
    {
        return new Vector2(Right(cam), Bottom(cam));
    }

    public static Vector2 TopLeft(this Camera cam)
    {
        return new Vector2(Left(cam), Top(cam));
    }

    public static Vector2 TopRight(this Camera cam)
    {
        return new Vector2(Right(cam), Top(cam));
    }

    #endregion
    #region Public static methods (Simple Read-Only Cached)

    /// <summary>	Get The Min/Max Cordinates of the zone to avoid. </summary>
    ///
    /// <param name="cam">	The cam effected. </param>
    ///
    /// <returns>	The bounds minimum cordinates. </returns>
    public static Vector2 BoundsMin(this Camera cam)
    {
        // Same edges as Left/Bottom, but computed each call, not cached.
        return cam.transform.position - (Vector3)Extents(cam);
    }

    public static Vector2 BoundsMax(this Camera cam)
    {
        return cam.transform.position + (Vector3)Extents(cam);
    }

    #endregion
    #region Public static methods (Simple)

    /// <summary>	Moves the camera. </summary>
    ///
    /// <param name="cam">		The cam effected. </param>
    /// <param name="pos">		The position. </param>
    /// <param name="duration">	The duration. </param>
    public static Tweener Move(this Camera cam, Vector2 pos, float duration)
    {
        // The id is shared, so starting a move kills any running move of any camera made with this
        // helper.
        DOTween.Kill(TweenCameraMove);
        // z is always set to CamZ.
        return cam.transform.DOMove(new Vector3(pos.x, pos.y, ExtensionsToVector.CamZ), duration).SetId(TweenCameraMove);
    }

    #endregion
    #region Public static methods (Complex Read-Only)

    /// <summary> How many units are displayed on the screen on the right part. (compared to the transform
    /// position which depends on Z).. </summary>
    ///
    /// <param name="cam">		     	The cam effected. </param>
    /// <param name="forOrthoSize">  -1 for default camera size and any other float for another size. </param>
    ///
    /// <returns> How many units are displayed on the screen. </returns>
    public static Vector2 Extents(this Camera cam, float forOrthoSize = -1)
    {
        if (cam.orthographic)
        {
            // -1 means the current size, so -1 itself can't be requested as a size.
            float size = forOrthoSize == -1 ? cam.orthographicSize : forOrthoSize;
            // Multiplying before dividing keeps float math; Screen.width / Screen.height alone
            // would divide as integers. Non-orthographic cameras get zero.
            return new Vector2(size * Screen.width / Screen.height, size);
        }
        else
        {
            Debug.Log("Camera is not orthographic!", cam);
            return default(Vector2);
        }
    }

    /// <summary> Check if a camera is included in a transform (compared to the transform position which depends on Z). </summary>
    ///
    /// <param name="cam">   	The cam effected. </param>
    /// <param name="t">     	The t to check. </param>
    /// <param name="margin">	(optional) How much the transform should dephase from the cam to be excluded? (by default, the transform is included even if the limit is now the center). </param>
    ///
    /// <returns> True if the transform is still in the camera. </returns>
    public static bool Include(this Camera cam, Transform t, float margin = 0)
    {
        // Comparisons are strict, so a transform exactly on an edge counts as outside. A positive
        // margin widens the zone, a negative one shrinks it.
        if (t.position.x < cam.Right() + margin && t.position.x > cam.Left() - margin && t.position.y < cam.Top() + margin && t.position.y > cam.Bottom() - margin )
            return true;
        return false;
    }

    /// <summary>
    /// Get the Bounds of a ortographical camera
    /// </summary>
    /// <param name="cam"></param>
    public static Bounds OrthographicBounds(this Camera cam)
    {
        if (!cam.orthographic)
        {
            Debug.Log(string.Format("The cam {0} is not Orthographic!", cam.name), cam);
            return default(Bounds);
        }

        Transform camTrans = cam.transform;
        float posX = camTrans.position.x;
        float posY = camTrans.position.y;
        float height = cam.orthographicSize * 2;
        float width = height * Screen.width / Screen.height;
        return new Bounds(new Vector3(posX, posY, 0), new Vector3(width, height, 0));
    }

    #endregion
    #region Public static methods (Simple Read-Only)

    /// <summary> Random position in the camera, with optionnal margin in pixels on X and Y </summary>
    ///
    /// <param name="cam">   	The cam effected. </param>
    /// <param name="marginX">	(optional) The margin x coordinate. default = 0 </param>
    /// <param name="marginY">	(optional) The margin y coordinate. default = 0. </param>
    ///
    /// <returns> The random position with margin. </returns>
    public static Vector2 RandomPos(this Camera cam, float marginX = 0, float marginY = 0)
    {
        // Margins are world units applied on both sides: x falls between Left + marginX and Right
        // − marginX for Rand in 0..1.
        return new Vector3(cam.Left() + marginX + ((cam.Extents().x - marginX) * 2 * Maths.Rand), // determines the width of the spawn
            cam.Bottom() + marginY + ((cam.Extents().y - marginY) * 2 * Maths.Rand), 0); // determines the height of the spawn
    }

    /// <summary> Sets the 2D position of a transform related to a camera. Useful to disable what could fix
    /// the z axe. Example : for a 2D camera that should be only moved additionnal pos in 2D. </summary>
    ///
    /// <param name="cam">	The cam effected. </param>
    /// <param name="pos">	The position to set (x and y). </param>
    public static void SetPos2D(this Camera cam, Vector2 pos)
    {
        // z is kept at CamZ whatever the current z.
        cam.transform.position = new Vector3(pos.x, pos.y, ExtensionsToVector.CamZ);
    }
    
    #endregion
}
