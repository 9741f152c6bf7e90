/// <summary>
/// The full data of a Play Games user, handed to OnPlayGameGlobalListener.OnGetPlayerId.
/// </summary>
public class PlayGameUserInfo
{
}
