/*
 * Gives durations in seconds as int values, built as products of 60, 60 and 24.
 */
namespace eNetData.Common
{
    public enum eTimeValue : int
    {
        /// <summary>
        /// WITHDRAW is three days: 3*60*60*24 = 259200 seconds.
        /// </summary>
        WITHDRAW                                          = 3*60*60*24,
        WEEK                                              = 60*60*24*7,    
        MIN                                               = 60,
        HOUR                                              = 60*60,
        DAY                                               = 60*60*24,
    }
}
