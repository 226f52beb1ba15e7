/*
 * Replays a DOTween path, and any linked paths, from a random offset at random intervals. The
 * paths are paused in Start, so they play only when Go restarts them. Go then schedules Wait two
 * seconds after the path ends, and Wait schedules the next Go. Every delayed call uses this object
 * as its id, so OnDestroy stops the loop.
 */
using DG.Tweening;
using UnityEngine;

public class MapDoPathHandler : MonoBehaviour
{
	[SerializeField]
	Couple randomDelay;
	[SerializeField]
	Couple randomPosX;
	[SerializeField]
	Couple randomPosY;
	[SerializeField]
	DOTweenPath[] linkedPath;
	DOTweenPath path;
	Vector2 posOrigin;

	//INIT

	private void Awake()
	{
		path = GetComponent<DOTweenPath>();
		posOrigin = transform.position;
		Wait();
	}
    private void Start()
    {
        path.DOPause();
		foreach (var item in linkedPath) item.DOPause();
    }
	private void OnDestroy()
	{
		DOTween.Kill(this);
	}
    //FUNCTION

    private void Wait()
	{
		DOVirtual.DelayedCall(randomDelay.Rand, Go).SetId(this);
	}
	private void Go()
	{
		transform.SetX(posOrigin.x + randomPosX.Rand);
		transform.SetY(posOrigin.y + randomPosY.Rand);
		DOVirtual.DelayedCall(path.duration + 2, Wait).SetId(this);
		path.DORestart();
		foreach (var item in linkedPath) item.DORestart();
	}
}
