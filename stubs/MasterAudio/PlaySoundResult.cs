// Stand-in for DarkTonic MasterAudio's PlaySoundResult and SoundGroupVariation: one playing voice of a sound group.
namespace DarkTonic.MasterAudio
{
	public class PlaySoundResult
	{
		public PlaySoundResult(SoundGroupVariation variation) => ActingVariation = variation;

		public SoundGroupVariation ActingVariation { get; }
	}

	public class SoundGroupVariation
	{
		public SoundGroupVariation(string groupName)
		{
			GroupName = groupName;
		}

		public string GroupName { get; }

		public void JumpToTime(float timeToJumpTo) { }

		public void Stop()
		{
			MasterAudio.Log.Add("Stop:" + GroupName);
			MasterAudio.Playing.Remove(this);
		}

		public override string ToString() => GroupName;
	}
}
