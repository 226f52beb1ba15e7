/*
 * Moves the object inside a square box around its starting position, in proportion to where the
 * camera sits within a matching camera range. Awake takes the box half-size from the custom
 * margin, otherwise from the parent layer sorter's per-layer margin, otherwise zero. While in
 * game, Update turns the camera position into X and Y ratios and maps them back into the box.
 */
using UnityEngine;

public class ScrollingGroup : MonoBehaviour
{
    [SerializeField] private bool customMargin;
    [SerializeField] private float margin;

    private RectTransform rect;
    private Quadron limits;
    private Vector2 origin;

    private void Awake()
    {
        origin = transform.position;

        ScrollingLayerSorter scrollingLayer = GetComponentInParent<ScrollingLayerSorter>();
        // The layer index is the last character of the parent sorter's name, parsed as a number,
        // so that name must end in a digit.
        int layerIdx = scrollingLayer ? int.Parse(scrollingLayer.name.GetLastChars(1)) : -1;
        SetLimits(customMargin ? margin : scrollingLayer ? FxData.Map.LayersScrollingMargin[layerIdx] : 0);
    }

    private void SetLimits(float m = -1)
    {
        if (m == 0)
        {
            Debug.LogWarning("ScrollingGroup" + name + " has a scrolling margin of 0.");
        }
        
        // -1 is the default that means the serialized margin is used; a margin of 0 only warns and
        // leaves the box collapsed onto the origin.
        if (m == -1)
        {
            m = margin;
        }

        limits = new Quadron(origin.x - m, origin.x + m, origin.y - m, origin.y + m);
    }

    private void Update()
    {
        if (!GameManager.InGame) return;

        Vector2 camPos = CameraManager.Camera.transform.position;
        Vector2 extents = CameraManager.Camera.Extents(9);
        Quadron camLimits = limits.Resize(extents);

        float ratioX = GetCamRatio(camPos.x, camLimits.X);
        float ratioY = GetCamRatio(camPos.y, camLimits.Y);

        Vector2 newPos = new Vector2(limits.X.GetValueByRatio(ratioX), limits.Y.GetValueByRatio(ratioY));

        // A NaN from a degenerate range leaves the position unchanged for that frame.
        if (!float.IsNaN(newPos.x) && !float.IsNaN(newPos.y))
        {
            transform.position = newPos;
        }
    }

    private float GetCamRatio(float pos, Couple limits)
    {
        // For example, pos 5 with Min 0 and Max 10 gives 0.5; positions outside the range give
        // ratios below 0 or above 1.
        return (pos - limits.Min) / (limits.Max - limits.Min);
    }
}
