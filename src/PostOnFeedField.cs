/// <summary>
/// Serializable record of feed-post parameters, each held as a string. Every field defaults to the
/// empty string, both in its initializer and in its constructor parameter. Any value a caller omits
/// therefore stays empty.
/// </summary>
[System.Serializable]
public class PostOnFeedField
{
    public string feedToId = string.Empty;
    public string feedLink = string.Empty;
    public string feedLinkName = string.Empty;
    public string feedLinkCaption = string.Empty;
    public string feedLinkDescription = string.Empty;
    public string feedPicture = string.Empty;
    public string feedMediaSource = string.Empty;
    public string feedActionName = string.Empty;
    public string feedActionLink = string.Empty;
    public string feedReference = string.Empty;
    
    /// <summary>
    /// Every parameter is optional, so a call that passes only a link, by name or as the second
    /// argument, sets just that field and leaves the other nine empty.
    /// </summary>
    public PostOnFeedField(
        string feedToId="",
        string feedLink="",
        string feedLinkName="",
        string feedLinkCaption="",
        string feedLinkDescription="",
        string feedPicture="",
        string feedMediaSource="",
        string feedActionName="",
        string feedActionLink="",
        string feedReference=""    
        ) 
    {
        // Parameters are copied to the fields unchecked, so an explicitly passed null is stored as
        // null rather than the empty default.
        this.feedToId = feedToId;
        this.feedLink = feedLink;
        this.feedLinkName = feedLinkName;
        this.feedLinkCaption = feedLinkCaption;
        this.feedLinkDescription = feedLinkDescription;
        this.feedPicture = feedPicture;
        this.feedMediaSource = feedMediaSource;
        this.feedActionName = feedActionName;
        this.feedActionLink = feedActionLink;
        this.feedReference = feedReference;
    }
}
