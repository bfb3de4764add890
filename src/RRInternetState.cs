/// <summary>
/// Two-state connectivity flag; an unassigned value reads as Available.
/// </summary>
public enum RRInternetState
{
    Available,
    NotAvailable
}
