namespace ns
{
	/// <summary>
	/// Background tracks played by name (ToString) from code.
	/// </summary>
	public enum eSoundBGM
	{
		MatchingFinish,
		DefeatFinish,
	}

	/// <summary>
	/// Sound effects played by name (ToString) from code.
	/// </summary>
	public enum eSoundSE
	{
		MatchingFinish,
		DefeatFinish,
	}
}
