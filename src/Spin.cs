/// <summary>
/// The spinner SpinProxy saves and restores: SpinLocal's turn about the local up axis at speed
/// degrees per second.
/// </summary>
public class Spin : SpinLocal
{
}
