/// <summary>
/// Kinds of weapon attachment. Only one attachment of a kind shows at a time.
/// </summary>
public enum WeaponAttachType
{
    Scope
}
