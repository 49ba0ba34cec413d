/// <summary>
/// Marks an object that carries weapon attachments.
/// </summary>
public interface IWeaponAttachment
{
}
