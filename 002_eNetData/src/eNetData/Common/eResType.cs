/*
 * Lists result codes in three bands: failures from 0 to 6 plus a timeout at 1000, success at
 * 10000, and internal errors from 65000 upward.
 */
namespace eNetData.Common{
    public enum eResType
    {
        /// <summary>
        /// ERROR_FAIL is 0, so a default eResType equals ERROR_FAIL rather than ERROR_SUCCESS.
        /// </summary>
        ERROR_FAIL              = 0,
        ERROR_DUPLICATE_NAME    = 1,
        ERROR_DUPLICATE_ID      = 2,
        ERROR_DUPLICATE_EMAIL   = 3,
        ERROR_IDPASS_WRONG      = 4,
        ERROR_BUY_FAIL          = 5,
        ERROR_ACCOUNT_ALREADY   = 6,

        ERROR_REQUEST_TIMEOUT   = 1000,

        ERROR_SUCCESS           = 10000,                  
        
        // eResErrorType_Internal->65000~
        ERROR_INTERNAL = 65000,
        ERROR_ANOTHER_JOB = 65001,
        ERROR_CHANGE_TOKEN = 65002,
        ERROR_AUTO_TOKEN_NOT_MATCH = 65003,
        ERROR_SERVICE_INSPECT = 65004,
        ERROR_AUTH_DENY = 65005,
        ERROR_NOT_SERVICE_TIME = 65006,
        ERROR_NEW_CREATE = 65007,
        ERROR_CONTENT_DENY = 65008,
        ERROR_APP_CLOSE = 65009,
    }
}
