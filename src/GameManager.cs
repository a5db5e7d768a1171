/// <summary>
/// A location of the game, by its index.
/// </summary>
public class Location
{
    public Location(int index)
    {
        Index = index;
    }

    public int Index { get; private set; }
}

public class GameManager : SingletonSimple<GameManager>
{
    /// <summary>
    /// False in this build; only a test's own call sets it.
    /// </summary>
    public static bool IsPremium { get; internal set; }

    public Location CurrentLocation { get; set; } = new Location(0);
}
