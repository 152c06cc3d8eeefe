/// <summary>
/// Gun control modes: Auto, Manual or WaitSwitch, one value at a time.
/// </summary>
public enum GunControllState
{
    Auto,
    Manual,
    WaitSwitch
}
