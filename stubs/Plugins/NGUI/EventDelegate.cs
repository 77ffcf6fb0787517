// Stand-in for the NGUI plug-in: EventDelegate keeps the callbacks of a list; Execute calls them.
using System.Collections.Generic;

/// <summary>
/// One callback in a list such as UIButton.onClick or UITweener.onFinished.
/// </summary>
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	private Callback m_Callback;

	private EventDelegate(Callback call)
	{
		m_Callback = call;
	}

	/// <summary>
	/// Adds the callback unless the list holds it already; returns its entry.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null)
		{
			return null;
		}
		foreach (EventDelegate del in list)
		{
			if (del.m_Callback == callback)
			{
				return del;
			}
		}
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	/// <summary>
	/// Makes the callback the only one in the list.
	/// </summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		list.Clear();
		return Add(list, callback);
	}

	/// <summary>
	/// Calls every callback of the list in order. One whose object was destroyed is skipped.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		// A callback may change the list; the index is checked again each time.
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del == null || del.m_Callback == null)
			{
				continue;
			}
			UnityEngine.Object target = del.m_Callback.Target as UnityEngine.Object;
			if (!ReferenceEquals(target, null) && target == null)
			{
				continue;
			}
			del.m_Callback();
		}
	}
}
