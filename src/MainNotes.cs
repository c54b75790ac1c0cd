/// <summary>
/// Notification names MainMediator subscribes to; two values differ from their field names.
/// </summary>
public class MainNotes
{
    public const string REQUEST_Test = "REQUEST_Test";
    public const string REQUEST_Next = "REQUEST_NextBtn";
    public const string REQUEST_Bandage = "REQUEST_NextBandage";
}
