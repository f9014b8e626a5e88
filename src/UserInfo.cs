/// <summary>
/// The account part of the panel's login answer; exp_date is "" for an account that never expires.
/// </summary>
public class UserInfo
{
    public string username;
    public string password;
    public string status;
    public string exp_date = string.Empty;
    public string is_trial;
    public string active_cons;
    public string created_at;
    public string max_connections;
    public int auth;
}
