/// <summary>
/// 発生型音声の再生方法( マスターの PlayType )
/// </summary>
public enum VoicePlayType
{
	Normal = 0,		// 再生中でなければ再生
	Stack,			// 再生中なら終わるのを待って再生
	Overwrite,		// 再生中でも止めて再生
}
