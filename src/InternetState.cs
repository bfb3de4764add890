/// <summary>
/// Three connectivity states; an unassigned value reads as Checking.
/// </summary>
public enum InternetState
{
    Checking,
    Available,
    NotAvailable
}
