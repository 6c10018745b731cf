// Stands in for the Pushwoosh push-notification plug-in: no notifications arrive; the app icon's badge
// number is logged.
using UnityEngine;

public class Pushwoosh
{
	private static Pushwoosh _instance;

	public static Pushwoosh Instance
	{
		get
		{
			if (_instance == null)
				_instance = new Pushwoosh();
			return _instance;
		}
	}

	public void SetBadgeNumber(int number)
	{
		Debug.Log("Pushwoosh: badge number " + number);
	}
}
