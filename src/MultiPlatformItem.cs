/// <summary>
/// One platform entry of GlobalSettingData; the selected one is the running platform.
/// </summary>
[System.Serializable]
public class MultiPlatformItem
{
    public MultiPlatformType curPlatform;
    public bool isSelected;

    public MultiPlatformItem()
    {
    }

    public MultiPlatformItem(MultiPlatformType platform, bool selected)
    {
        curPlatform = platform;
        isSelected = selected;
    }
}
