/// <summary>
/// Where the ship shop returns when it closes. The equipment page names the two places Select and
/// Normal, the ship shop ToLevelSelect and ToHome: they are the same two.
/// </summary>
public enum ShopClose
{
    ToHome,
    ToLevelSelect,
    Normal = ToHome,
    Select = ToLevelSelect
}
