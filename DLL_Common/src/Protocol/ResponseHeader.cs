namespace DLL_Common.Protocol
{
    /// <summary>
    /// 모든 Response_ 메시지의 기본. rt는 DLL_Common.Enums.ErrorCode 값이다.
    /// </summary>
    public class ResponseHeader
    {
        public int rt;
    }
}
