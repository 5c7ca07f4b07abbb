namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A delegate for match events.
    /// </summary>
    /// <remarks>
    /// Callbacks that implement this delegate will be invoked when
    /// matches occur.
    /// </remarks>
    /// <param name="match">Match data for the match that the event
    /// is about.</param>
    ///  <param name="shouldAutoLaunch">Whether the match
    /// should be auto-launched.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
