// A plain stand-in for the publisher platform's SDK (PConfigs), which would report the app's
// start to its server: there is no network here, so it only logs the start.
using UnityEngine;

public class PConfigs
{
	static PConfigs instance = new PConfigs();

	public static PConfigs getInstance()
	{
		return instance;
	}

	public void onAppStart()
	{
		Debug.Log("PConfigs.onAppStart: channel " + PublishConfig.CHANNEL);
	}
}
