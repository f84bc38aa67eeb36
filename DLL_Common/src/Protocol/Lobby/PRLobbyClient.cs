namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 로비 접속 후 첫 요청. 로그인 응답의 uId 로 들어온다. 응답은 Response_CheckIn.
    /// </summary>
    public class Request_CheckIn : ClientRequestHeader
    {
        public long uid;
    }
}
