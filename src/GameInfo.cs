/// <summary>
/// One promoted game, found on the device by its package name.
/// </summary>
public class GameInfo
{
    public string packageName;
}
