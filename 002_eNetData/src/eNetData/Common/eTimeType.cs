namespace eNetData.Common
{ 
    /// <summary>
    /// 일일/주간/월간/전체 시간 타입
    /// </summary>
    public enum eTimeType : int
    {
        E_TIME_TYPE_DAILY = 0,
        E_TIME_TYPE_WEEKLY = 1,
        E_TIME_TYPE_MONTHLY = 2,
        E_TIME_TYPE_ALL = 3,
    }
}
