/// <summary>
/// Sound effects, given by enum or by name, are only written to the debug log.
/// </summary>
public static class SoundUtils
{
	public enum effect
	{
		click
	}

	public static void PlaySFX(effect sfx)
	{
		PlaySFX(sfx.ToString());
	}

	public static void PlaySFX(string sfx)
	{
		Debuger.Log("sfx:" + sfx);
	}
}
