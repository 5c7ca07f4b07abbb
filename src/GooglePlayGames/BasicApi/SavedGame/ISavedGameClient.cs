namespace GooglePlayGames.BasicApi.SavedGame
{
#pragma warning disable 1591

    /// <summary>
    /// Receives both conflicting versions, each with its metadata and data bytes. Resolve the
    /// conflict by passing one version's metadata to resolver.ChooseMetadata.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver,
        ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// Resolves conflicts on a saved game.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Resolves a conflict by choosing a metadata.
        /// </summary>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);

    }

    /// <summary>
    /// Class for the saved game metadata.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Gets whether the saved game is open.
        /// </summary>
        /// <returns><c>true</c>, if saved game is open, <c>false</c> otherwise.</returns>
        bool IsOpen
        {
            // Getters only; callers cannot change metadata through this interface.
            get;
        }

        /// <summary>
        /// Gets the filename of the saved game.
        /// </summary>
        /// <returns>Filename for the saved game.</returns>
        string Filename
        {
            get;
        }

        /// <summary>
        /// Gets the description of the saved game.
        /// </summary>
        /// <returns>Description of the saved game.</returns>
        string Description
        {
            get;
        }

        /// <summary>
        /// Gets the cover image URL of the saved game.
        /// </summary>
        /// <returns>Cover image URL.</returns>
        string CoverImageURL
        {
            get;
        }

        /// <summary>
        /// Gets total time played in a saved game.
        /// </summary>
        /// <returns>Total time played in the saved game.</returns>
        System.TimeSpan TotalTimePlayed
        {
            // This is the value UseLongestPlaytime compares when picking between conflicting
            // versions.
            get;
        }

        /// <summary>
        /// Gets time of modification of the saved game.
        /// </summary>
        /// <returns>Time of last modification to the saved game.</returns>
        System.DateTime LastModifiedTimestamp
        {
            get;
        }
    }

    /// <summary>
    /// The source of the saved data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Reads cached data, if there's no cached data the network
        /// data will be read.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Reads the data from the server ignoring any cached value.
        /// </summary>
        ReadNetworkOnly,
    }

    /// <summary>
    /// Status codes for operations.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// A success occurred
        /// </summary>
        Success = 1,

        /// <summary>
        /// An internal error occurred.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// An authentication error occurred.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The player or application's input was invalid.
        /// </summary>
        BadInputError = -4,

        /// <summary>
        /// The operation timed out.
        /// </summary>
        TimeoutError = -1,

    }

    /// <summary>
    /// Status codes for selecting saved game.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// A saved game was selected.
        /// </summary>
        SavedGameSelected = 1,

        /// <summary>
        /// The user closed the UI.
        /// </summary>
        UserClosedUI = 2,

        /// <summary>
        /// The operation timed out.
        /// </summary>
        TimeoutError = -2,

        /// <summary>
        /// An authentication error occurred.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The player or application's input was invalid.
        /// </summary>
        BadInputError = -4,

        /// <summary>
        /// An internal error occurred.
        /// </summary>
        InternalError = -1,
    }

    /// <summary>
    /// The saved game conflict resolution strategy.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Use the version which has the longest play time.
        /// </summary>
        UseLongestPlaytime,

        /// <summary>
        /// Use the original saved game version.
        /// </summary>
        UseOriginal,

        /// <summary>
        /// Use the unmerged saved game version.
        /// </summary>
        UseUnmerged,
    }

#pragma warning restore 1591
}
