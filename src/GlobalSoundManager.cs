/// <summary>
/// Lazily created holder of the shared mute flag, and any constructor call replaces the stored
/// instance.
/// </summary>
public class GlobalSoundManager
{
    private static GlobalSoundManager root;
    public bool mute;

    public GlobalSoundManager()
    {
        GlobalSoundManager.root = this;
    }

    public static GlobalSoundManager instance
    {
        get
        {
            if (GlobalSoundManager.root == null)
            {
                GlobalSoundManager.root = new GlobalSoundManager();
            }
            return GlobalSoundManager.root;
        }
    }
}
