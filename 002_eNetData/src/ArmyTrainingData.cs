/// <summary>
/// Pairs an army index with a point value; holds no logic.
/// </summary>
public class ArmyTrainingData
{
	public int nArmyIDX;
	public int nPoint;
}
