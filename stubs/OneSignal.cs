// Stand-in for OneSignal push notifications, a push service that is not rebuilt here:
// init prints a line and keeps the handler; no notification arrives.
using System;

public class OneSignal
{
	public delegate void NotificationOpened (OSNotificationOpenedResult result);
	string appId;
	NotificationOpened notificationOpened;

	public static OneSignal StartInit (string appId, string googleProjectNumber)
	{
		return new OneSignal { appId = appId };
	}

	public OneSignal HandleNotificationOpened (NotificationOpened handler)
	{
		notificationOpened = handler;
		return this;
	}

	public void EndInit ()
	{
		Console.WriteLine ("push: OneSignal started for " + appId);
	}
}

public class OSNotificationOpenedResult
{
}
