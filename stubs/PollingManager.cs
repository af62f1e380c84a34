// A plain stand-in for the billing side's PollingManager, which polls the billing service for
// orders left open: the billing stand-in leaves none, so there is nothing to poll.
public class PollingManager
{
	public static readonly PollingManager Instance = new PollingManager();

	public void CreatePolling()
	{
	}
}
