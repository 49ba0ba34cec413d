/// <summary>
/// Field type of ComponentWithComplexProperties, a plain class that is copied as a nested object.
/// </summary>
public class AdditionalData
{
}
