/// <summary>
/// The endless lobby's page; joins UIManager's pages with endless mode.
/// </summary>
public partial class UIManager
{
    public EndlessPage EndlessPage;
}
