/// <summary>
/// Player display and audio preferences, all off or zero by default.
/// </summary>
public class GameSettingsModel : BaseModel
{
	public int buyAmountIndex = 0;
	public bool scientificNotation = false;
	public bool muteBGM = false;
	public bool muteSFX = false;
}
