/// <summary>
/// Four weapon parameters; in member order they take the values 0 to 3.
/// </summary>
public enum EWeaponPrameter
{
    DAMAGE,
    ACCURACY,
    AMMO,
    FIRE_RATE
}
