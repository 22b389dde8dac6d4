/// <summary>
/// No prefab, level or stage loads this boss; the wave loaders only test a boss for its type.
/// </summary>
public abstract class Boss6 : Boss
{
}
