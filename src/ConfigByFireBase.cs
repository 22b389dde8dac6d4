using Sydelio.Common;

/// <summary>
/// Remote switches. There is no remote config service here, so they keep their in-app defaults.
/// </summary>
public class ConfigByFireBase : Service<ConfigByFireBase>
{
    public string SwitchMode = "Normal";

    private ConfigByFireBase()
    {
    }
}
