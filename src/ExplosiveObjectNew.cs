/// <summary>
/// The timed bomb (see timedBombDetonate): it explodes like any ExplosiveObject.
/// </summary>
public class ExplosiveObjectNew : ExplosiveObject
{
}
