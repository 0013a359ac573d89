// Stand-in for the Google Analytics plug-in: each hit is written as one log line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    static GoogleAnalyticsV4()
    {
        Engine.WorldReset += () => instance = null;
    }

    void Awake()
    {
        instance = this;
    }

    public static GoogleAnalyticsV4 getInstance()
    {
        return instance;
    }

    public void StartSession()
    {
        Debug.Log("GA session started");
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        // Only writes the screen name to the console, while the plug-in's LogScreen sends a
        // screen-view hit to Google Analytics.
        Debug.Log("GA screen: " + builder);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("GA event: " + builder);
    }
}

public class AppViewHitBuilder
{
    private string _screenName;

    public AppViewHitBuilder SetScreenName(string screenName)
    {
        _screenName = screenName;
        return this;
    }

    public override string ToString()
    {
        return _screenName;
    }
}

public class EventHitBuilder
{
    private string _category;
    private string _action;
    private string _label;
    private long _value;

    public EventHitBuilder SetEventCategory(string category)
    {
        _category = category;
        return this;
    }

    public EventHitBuilder SetEventAction(string action)
    {
        _action = action;
        return this;
    }

    public EventHitBuilder SetEventLabel(string label)
    {
        _label = label;
        return this;
    }

    public EventHitBuilder SetEventValue(long value)
    {
        _value = value;
        return this;
    }

    public override string ToString()
    {
        return _category + " / " + _action + " / " + _label + " / " + _value;
    }
}
