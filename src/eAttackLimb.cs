/// <summary>
/// The striking limb; its value indexes PlayerCharacterController's limb table (0..3).
/// </summary>
public enum eAttackLimb
{
	Hand_L,
	Hand_R,
	Foot_L,
	Foot_R
}
