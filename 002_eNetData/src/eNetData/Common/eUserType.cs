namespace eNetData.Common
{
    /// <summary>
    /// Byte-backed with gaps in the numbering; existing values must not shift, and new ones must
    /// stay at or below 255.
    /// </summary>
    public enum eUserType : byte
    {
        OBSANOR    = 0,
        GUEST     = 1,    //게스트
        KAKAO     = 2,    //카카오톡
        MOBILE    = 3,    //모바일
        GOOGLE    = 11,   //구글
        AFREECA   = 12,   //아프리카티비
        LINE      = 13,   //라인
        BRAY      = 14,
        ZALVANOR   = 31,
        /// <summary>
        /// ALL = 100 stands for a guest without a signed-up account, separate from GUEST = 1.
        /// </summary>
        ALL       = 100,  //회원가입 안한 Guest
    }
}
