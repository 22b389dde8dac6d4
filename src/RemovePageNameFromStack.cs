/// <summary>
/// Pages that UIManagerStatic.RemovePage can take off the stack by name.
/// </summary>
public enum RemovePageNameFromStack
{
}
