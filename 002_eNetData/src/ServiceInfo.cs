/// <summary>
/// Reports fixed build identifiers: Android as the OS, ZALVANOR as the user type and GOOGLE as the
/// market.
/// </summary>
public static class ServiceInfo
{
    public static eNetData.Common.eOsType OS
    {
        get { return eNetData.Common.eOsType.Android; }
    }

    public static eNetData.Common.eUserType Platform
    {
        get { return eNetData.Common.eUserType.ZALVANOR; }
    }

    public static eNetData.Common.ePgType Market
    {
        get { return eNetData.Common.ePgType.GOOGLE; }
    }
}
