using System.Collections.Generic;

/// <summary>
/// The promoted games, as kept in JSON under "promoteGs".
/// </summary>
public class PromoteGs
{
    public List<GameInfo> promoteGs;
}
