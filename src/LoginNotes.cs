/// <summary>
/// Notification type that LoginCommand maps to the account login.
/// </summary>
public class LoginNotes
{
    public const string REQUEST_LOGIN = "REQUEST_LOGIN";           //请求登录游戏
}
