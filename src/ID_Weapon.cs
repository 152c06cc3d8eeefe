/// <summary>
/// Weapon ids; the values index UserSave.weaponsUpgrade and the weapon arrays of the scene, so they
/// stay consecutive. The names are also localization ids.
/// </summary>
public enum ID_Weapon
{
    Gun = 0,
    Gun2 = 1,
    Shotgun,
    MachineGun,
    SniperRifle,
    GrenadeLauncher,
    Flamethrower,
    RocketLauncher
}
