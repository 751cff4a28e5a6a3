/// <summary>
/// Abstract base for platform services: reviews, cloud saves, store link, push and local
/// notifications. Every member is a virtual no-op or returns a fixed default (null cloud data,
/// empty link, false), so a subclass overrides only what its platform supports.
/// </summary>
public abstract class ICoreAdapter
{
    public ICoreAdapter()
    {
        // Init is virtual, so an override runs here before the derived class's constructor body
        // has set its fields.
        Init();
    }

    protected virtual void Init()
    {
    }

    public virtual void ReviewNow()
    {
    }

    public virtual void AskForReview(int launchesUntilPromt, float hoursUntilFirstPromt, float hoursBetweenPrompts, string title, string IngameMessage)
    {
    }

    public virtual void LoadCloudData()
    {
    }

    public virtual void SaveCloudData(string data)
    {
    }

    public virtual string GetCloudData()
    {
        return null;
    }

    public virtual string GetStoreLink()
    {
        return string.Empty;
    }

    public virtual bool IsCracked()
    {
        return false;
    }

    public virtual void RegisterPushnotification()
    {
    }

    public virtual void SendLocalNotification(float seconds, string message, CoreManager.eNotificationRepeatInterval repeat)
    {
    }
}
