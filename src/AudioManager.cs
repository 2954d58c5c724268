/// <summary>
/// Whether music and sound effects are muted.
/// </summary>
public class AudioManager : MonoBehaviourSingleton<AudioManager>
{
	public bool bgmMuted { get; private set; }
	public bool sfxMuted { get; private set; }

	public void MuteBGM(bool mute)
	{
		bgmMuted = mute;
	}

	public void MuteSFX(bool mute)
	{
		sfxMuted = mute;
	}
}
