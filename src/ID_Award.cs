/// <summary>
/// Two award kinds, valued 0 and 1 in declaration order: a spell count and money.
/// </summary>
public enum ID_Award
{
    SpellCount,
    Money
}
