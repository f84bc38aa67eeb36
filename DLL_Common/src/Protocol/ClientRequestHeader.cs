namespace DLL_Common.Protocol
{
    /// <summary>
    /// 클라이언트가 보내는 모든 Request_ 메시지의 기본.
    /// </summary>
    public class ClientRequestHeader
    {
    }
}
