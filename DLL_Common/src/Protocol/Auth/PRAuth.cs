/*
 * Message shapes for authentication: a service-status request and response, three credential
 * classes each holding a single acut string, and the login request and response. Requests derive
 * from ClientRequestHeader and responses from ResponseHeader. Note that os is an int in the status
 * request but a string in LogInRequest.
 */
namespace DLL_Common.Protocol.Auth
{
    public class Request_CheckServiceStatus : ClientRequestHeader
    {
        public int os;
        public int mkt;
        public string ai_ver;
    }

    public class Response_CheckServiceStatus : ResponseHeader
    {
        public string redirection_auth_url;
        public string cdnurlfull;
        public string filelist_filename;
    }

    public class Credential_Guest
    {
        public string acut;
    }

    public class Credential_GooglePlay
    {
        public string acut;
    }

    public class Credential_GameCenter
    {
        public string acut;
    }

    public class LogInRequest : ClientRequestHeader
    {
        public int CD_Type;
        public string CD_Data;
        public string lang;
        public string os;
        public string os_v;
        public string rpi_token;
        public int mkt;
        public string cont;
    }

    public class LogInResponse : ResponseHeader
    {
        public long uId;
        public string lb_cntif;
    }
}
