/// <summary>
/// The seasons in SeasonControl's slider order, 0 to 3.
/// </summary>
public enum TimeSeason
{
    Spring,
    Summer,
    Autumn,
    Winter
}
