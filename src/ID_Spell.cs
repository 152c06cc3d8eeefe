/// <summary>
/// Spell ids; the values index UserSave.spellsUpgrade / spellsCount and follow UIDayReward.TypeReward.
/// The names are also localization ids.
/// </summary>
public enum ID_Spell
{
    TNT = 0,
    FireJar,
    Mine,
    Battery,
    Wind,
    Ball,
    Storm,
    LightingHit,
    FireRain,
    Freeze,
    AirBombs,
    NuclearExplosion,
    Spikes
}
