/// <summary>
/// Six weapon kinds, with PISTOL as 0, the enum's default value.
/// </summary>
public enum WeaponType
{
	PISTOL,
	UZI,
	RIFLE,
	SHOTGUN,
	MACHINEGUN,
	REVOLVER
}
