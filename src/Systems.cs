/// <summary>
/// Systems is a PersistentSingleton that persist between scenes. It will stick around and all references you have
/// to it will not break when you load new scenes. Usually it's good to use this for your big systems you want to have access
/// to at all time.
/// </summary>
public class Systems : PersistentSingleton<Systems>
{
}
