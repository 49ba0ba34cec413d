/// <summary>
/// The kinds of level object Converter can tell apart: a version tag (C10, C16, ...) and the kind,
/// spelled as the prefabs of that version are named. Unknown is any other object.
/// </summary>
public enum RecognizedType
{
	Unknown,
	C10Enemy,
	C16Enemy,
	C18Enemy,
	C10AmmoPickup,
	C17AmmoPickup,
	C20AmmoPickup,
	C10AmmoPickupStyle2,
	C17AmmoPickupStyle2,
	C10WeaponPickup,
	C17WeaponPickup,
	C18WeaponPickup,
	C10SpiderBot,
	C16SpiderBot,
	C16_3SpiderBot,
	C18SpiderBot,
	C18_1SpiderBot,
	C18aSpiderBot,
	C10ExplosiveBarrel,
	C16ExplosiveBarrelType2,
	C10HealthPickup,
	C20HealthPickup
}
