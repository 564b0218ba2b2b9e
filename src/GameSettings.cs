public static class GameSettings
{
    /**
     * Static class to store settings between scene changes.
     **/

    public static float SoundVolume = .5f;
    public static float MusicVolume = .3f;

    /// <summary>
    /// Zero based level index set by the level picker.
    /// </summary>
    public static int startLevel;
}
