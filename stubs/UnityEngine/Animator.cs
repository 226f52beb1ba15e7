// Stand-in for UnityEngine's Animator (animation module): records the state it is asked to play, written for this project's scripts.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName(string name) => stateName == name;
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		public string CurrentState { get; private set; }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => CurrentState = stateName;
		public void CrossFade(string stateName, float normalizedTransitionDuration) => CurrentState = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = CurrentState };
	}
}
