namespace Utility
{
    /// <summary>
    /// Runs the coroutines of classes that are not behaviours.
    /// </summary>
    public class StaticUpdater : SingletonMonoBehaviour<StaticUpdater>
    {
    }
}
