/*
 * Slides every child sprite from its starting local x to the mirrored x, then resets them. Unless
 * manualTrigger is set, Update waits a random delay and calls Play. When each tween completes it
 * runs Setup, which restores positions, re-enables Update and draws a new delay.
 */
using UnityEngine;
using DG.Tweening;

public class ShineEffect : MonoBehaviour
{
    [SerializeField] private Couple delayLimit;
    [SerializeField] private float shineDuration;
    [SerializeField] private bool manualTrigger;

    private SpriteRenderer[] sprites;
    private Vector2[] initalPos;
    private float cnt;
    private float delay;

    private void Awake()
    {
        sprites = GetComponentsInChildren<SpriteRenderer>();

        initalPos = new Vector2[sprites.Length];
        for (int i = 0; i < initalPos.Length; i++)
        {
            initalPos[i] = sprites[i].transform.localPosition;
        }

        Setup();

        enabled = !manualTrigger;
    }

    private void Setup()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].transform.localPosition = initalPos[i];
        }

        enabled = !manualTrigger;
        cnt = 0;

        delay = delayLimit.Rand;
    }

    public void Play()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            // A sprite starting at local x 0.5 moves to -0.5; Setup runs once for each sprite.
            sprites[i].transform.DOLocalMoveX(-initalPos[i].x, shineDuration, false).SetEase(Ease.InOutSine).OnComplete(Setup);
        }
    }

    private void Update()
    {
        cnt += SGTime.DeltaTime;

        if (cnt > delay)
        {
            // Disabled before playing so the delay is not checked again while the tweens run.
            enabled = false;
            
            Play();
        }
    }
}
