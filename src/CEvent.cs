/*
 * A message that pairs an EventType with a string-keyed bag of arbitrary parameters. The
 * parameterless constructor leaves the id at its default value.
 */
using System.Collections.Generic;

public class CEvent
{
    private EventType eventId;//事件ID
    private Dictionary<string, object> paramList;//事件参数列表

    public CEvent()
    {
        paramList = new Dictionary<string, object>();
    }

    public CEvent(EventType id)
    {
        eventId = id;
        paramList = new Dictionary<string, object>();
    }

    public EventType GetEventId()
    {
        return eventId;
    }

    public void AddParam(string name, object value)
    {
        // Uses the indexer, so adding an existing name replaces its value instead of throwing.
        paramList[name] = value;
    }

    public object GetParam(string name)
    {
        // A missing name yields null, the same as a parameter stored as null. Use HasParam to tell
        // the two apart.
        if (paramList.ContainsKey(name))
            return paramList[name];
        return null;
    }

    public bool HasParam(string name)
    {
        if (paramList.ContainsKey(name))
            return true;
        return false;
    }

    public int GetParamCount()
    {
        return paramList.Count;
    }

    public Dictionary<string, object> GetParamList()
    {
        // Hands out the live dictionary, so a caller's changes alter this event.
        return paramList;
    }
}
