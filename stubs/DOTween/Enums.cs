// Stand-in for DOTween's enums (DG.Tweening), written for this project's scripts.
namespace DG.Tweening
{
	public enum Ease
	{
		Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InCubic, OutCubic, InOutCubic, InQuint,
		InExpo, OutExpo, OutCirc, OutElastic, InBack, OutBack, OutBounce, OutFlash
	}

	public enum LoopType { Restart, Yoyo, Incremental }

	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public enum UpdateType { Normal, Fixed }
}
