using eNetData;

namespace eNetData.Common
{
    /// <summary>
    /// Sent when a cross-promotion banner is clicked; GameCode identifies the other game.
    /// </summary>
    public class ReqCrossBannerClick : REQ_BASE
    {
        // 크로스 게임의 게임 코드.
        public int GameCode;           
    }
}
