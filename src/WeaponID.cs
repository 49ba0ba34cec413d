/// <summary>
/// Weapon ids. NONE means no weapon; ids are stored as ints, so the order must stay.
/// </summary>
public enum WeaponID
{
    NONE,
    AssaultRifle,
    Katana,
    Machete,
    PowerKnife,
    BlueSword,
    DualBlade,
    GreenSaber,
    RedSword,
    Saber,
    Sword
}
