/*
 * Leap listener whose connected field holds whether the last callback it received was a connect or
 * a disconnect.
 */
using Leap;

public class LeapConnectionListener : Listener
{
	public bool firstConnection;

	public bool connected;
	
	public LeapConnectionListener()
	{}

	public override void OnConnect(Controller controller)
	{
		this.connected = true;
	}

	public override void OnDisconnect(Controller controller)
	{
		this.connected = false;
	}
}
