/// <summary>
/// Where the account's requests and streams go: server_protocol://url:port/.
/// </summary>
public class ServerInfo
{
    public string url;
    public string port;
    public string server_protocol = "http";
}
