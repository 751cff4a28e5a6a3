/*
 * Base analytics adapter: Init and both TrackEvent overloads are empty virtual hooks, and
 * SetErrorTracking only stores its flag for overrides to read.
 */
using System.Collections.Generic;

public class IAnalyticsAdapter
{
    protected bool errorTracking;

    /// <summary>
    /// Init is virtual, so an override runs here before any derived constructor body.
    /// </summary>
    public IAnalyticsAdapter()
    {
        Init();
    }

    public virtual void Init()
    {
    }

    public virtual void SetErrorTracking(bool enable)
    {
        this.errorTracking = enable;
    }

    public virtual void TrackEvent(eEvent e, bool timed = false)
    {

    }

    public virtual void TrackEvent(eEvent e, Dictionary<string, string> par, bool timed = false)
    {

    }
}
