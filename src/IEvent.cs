/// <summary>
/// Event contract made of an identifying name and an untyped data payload.
/// </summary>
public interface IEvent
{
    string GetName();
    object GetData();
}
