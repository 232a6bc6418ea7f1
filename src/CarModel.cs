/// <summary>
/// A car or pickup model of a type: prefab <c>cars/&lt;Prefab&gt;</c>.
/// </summary>
internal class CarModel
{
    public CarType Type;
    public string Prefab;
}
