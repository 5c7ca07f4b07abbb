namespace GooglePlayGames
{

    public class PluginVersion
    {
        // values used to isolate the SDK version on some platforms
        public const int VersionInt = 2321;
        public const string VersionString = "0.9.11";
        /// <summary>
        /// Stored as a long; 6111000 reads as the dotted form beside it.
        /// </summary>
        public const long MinGmsCoreVersionCode = 6111000L; // 6.111.00
    }

}
