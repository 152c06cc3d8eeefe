using System;

/// <summary>
/// Stars per level of one season (-1 = not yet played). A struct, so UserSave's copy constructor
/// can fill the elements of a new array in place.
/// </summary>
[Serializable]
public struct SeasonResultsData
{
    public int[] countStars;
}
