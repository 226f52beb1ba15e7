using UnityEngine;

/// <summary> Moves its transform along a perlin noise, around its initial local position or adding to its movement. </summary>
public class PerlinTransform : MonoBehaviour
{
    [SerializeField] private PerlinMoveData data;

    private Vector3 origin;
    private Vector2 lastOffset;
    private float seed;

    private void Awake()
    {
        origin = transform.localPosition;
        seed = Random.Range(0f, 1000f);
    }

    private void Update()
    {
        if (data == null) return;

        float time = Time.time * data.Frequency + seed;
        Vector2 offset = new Vector2((Mathf.PerlinNoise(time, seed) * 2f - 1f) * data.Amount.x, (Mathf.PerlinNoise(seed, time) * 2f - 1f) * data.Amount.y);

        if (data.Mode == PerlinMoveMode.AroundInitialPos)
            transform.localPosition = origin + (Vector3)offset;
        else
            transform.localPosition += (Vector3)(offset - lastOffset);

        lastOffset = offset;
    }
}
