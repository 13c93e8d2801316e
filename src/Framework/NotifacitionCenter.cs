/*
 * Delivers notices by type through a lazily created singleton. registerObserver adds a callback to
 * the list for its NotifyType, and postNotification calls that list in registration order with the
 * posted event. Posting walks a copy of the list, so an observer that registers or removes
 * observers during the call does not break the loop; the change applies from the next post.
 */
using System;
using System.Collections.Generic;

public enum NotifyType
{
	REFRESH_HEART,
}

public class NotifyEvent
{
	public NotifyType type;
	public object data;

	public NotifyEvent(NotifyType type, object data)
	{
		this.type = type;
		this.data = data;
	}
}

// The game's notices: observers registered for a type are called with each event posted of that type.
public class NotifacitionCenter
{
	private static NotifacitionCenter s_instance;

	private Dictionary<NotifyType, List<Action<NotifyEvent>>> m_observers = new Dictionary<NotifyType, List<Action<NotifyEvent>>>();

	public static NotifacitionCenter getInstance()
	{
		if (s_instance == null)
		{
			s_instance = new NotifacitionCenter();
		}
		return s_instance;
	}

	public void registerObserver(NotifyType type, Action<NotifyEvent> observer)
	{
		List<Action<NotifyEvent>> list;
		if (!m_observers.TryGetValue(type, out list))
		{
			list = new List<Action<NotifyEvent>>();
			m_observers.Add(type, list);
		}
		// The same observer added twice is called twice per post, and removeObserver takes out one
		// occurrence at a time.
		list.Add(observer);
	}

	public void removeObserver(NotifyType type, Action<NotifyEvent> observer)
	{
		List<Action<NotifyEvent>> list;
		if (m_observers.TryGetValue(type, out list))
		{
			list.Remove(observer);
		}
	}

	public void postNotification(NotifyEvent evt)
	{
		List<Action<NotifyEvent>> list;
		if (!m_observers.TryGetValue(evt.type, out list))
		{
			// A type with no registered list is ignored.
			return;
		}
		foreach (Action<NotifyEvent> observer in list.ToArray())
		{
			observer(evt);
		}
	}
}
