/// <summary>
/// Serializable holder for friend-selector request settings, all kept as strings except the
/// recipient array. Filters and data are held as JSON text. The field initializers and the
/// constructor's parameter defaults differ, and the constructor overwrites every field. So an
/// instance built through it gets the parameter defaults: an empty message rather than "Derp", and
/// filter text with spaces after the commas.
/// </summary>
[System.Serializable]
public class AppRequestField
{
    public string friendSelectorTitle = string.Empty;
    public string friendSelectorMessage = "Derp";
    /// <summary>
    /// The three filter names are stored as a single JSON array string, not as a string array.
    /// </summary>
    public string friendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
    public string friendSelectorData = "{}";
    public string friendSelectorExcludeIds = string.Empty;
    public string friendSelectorMax = string.Empty;
    /// <summary>
    /// This field has no initializer and its parameter defaults to null, so it stays null unless
    /// the caller passes an array.
    /// </summary>
    public string[] friendSelectorTo;

    public AppRequestField(
        string friendSelectorTitle = "",
        string friendSelectorMessage = "",
        string friendSelectorFilters = "[\"all\", \"app_users\", \"app_non_users\"]",
        string friendSelectorData = "{}",
        string friendSelectorExcludeIds = "",
        string friendSelectorMax = "",
        string[] friendSelectorTo = null
        )
    {
        this.friendSelectorTo = friendSelectorTo;
        this.friendSelectorTitle = friendSelectorTitle;
        this.friendSelectorMessage = friendSelectorMessage;
        this.friendSelectorFilters = friendSelectorFilters;
        this.friendSelectorData = friendSelectorData;
        this.friendSelectorExcludeIds = friendSelectorExcludeIds;
        this.friendSelectorMax = friendSelectorMax;
        this.friendSelectorTo = friendSelectorTo;
    }
}
