namespace Common
{
    /// <summary>
    /// The media types.
    /// </summary>
    public enum MediaType
    {
        /// <summary>
        /// Default.
        /// </summary>
        Image,
        /// <summary>
        /// For movie.
        /// </summary>
        Video,
        /// <summary>
        /// Catch-all for media that is neither image nor video; its numeric value is 2.
        /// </summary>
        Other
    }
}
