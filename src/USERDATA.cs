/// <summary>
/// One saved account: the panel's login answer plus the account's own sort choices.
/// </summary>
public class USERDATA
{
    public UserInfo user_info = new UserInfo();
    public ServerInfo server_info = new ServerInfo();
    public SortData SortData = new SortData();
}
