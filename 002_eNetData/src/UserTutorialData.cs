/// <summary>
/// Holds a PrimaryKey string defaulting to UserTutorial and a ShowOffers flag defaulting to true.
/// </summary>
public class UserTutorialData
{
    public string PrimaryKey = "UserTutorial";

    public bool ShowOffers = true;
}
