using UnityEngine;
using Xunit;

// Sound effects through SeManager, on the engine stand-in's audio and Resources.
public class SoundTests
{
	// A system SE id (attribute 3) played as a voice, its placeholder clip loaded from Resources.
	private const int VOICE_SE_ID = 30002;

	[Fact]
	public void StopVoice_StopsAVoicePlayedThroughPlayVoice()
	{
		EngineHost.Reset();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		var system_se = MasterDataManager.seData.GetMasterSeSystem();
		bool added = !system_se.ContainsKey(VOICE_SE_ID);
		if (added) system_se[VOICE_SE_ID] = "SE_SYS_ENTER1";
		try
		{
			var se = new SeManager();
			se.LoadSE(VOICE_SE_ID);
			for (int i = 0; i < 30 && !se.IsLoadEnd; i++) { Singleton<ResourceManager>.Instance.Update(); EngineHost.Frame(); }
			se.Update();

			SePlayOperation voice = se.PlayVoice(VOICE_SE_ID);
			// The stand-in's clips are 0 s long, so the play is followed by its state, not by the speaker.
			Assert.Equal(STATE_SE_PLAY_OPERATION.Playing, voice.State);
			se.StopVoice();
			Assert.Equal(STATE_SE_PLAY_OPERATION.Finish, voice.State);
		}
		finally
		{
			if (added) system_se.Remove(VOICE_SE_ID);
		}
	}
}
