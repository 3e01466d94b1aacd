/// <summary>
/// Receives IEvent objects and returns a bool from HandleEvent for each one.
/// </summary>
public interface IEventListener
{
    bool HandleEvent(IEvent evt);
}
