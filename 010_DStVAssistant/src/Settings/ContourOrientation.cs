namespace DStVAssistant.Settings
{
    /// <summary>
    /// Enum representing the contour orientation to be used when outputting to DSTV format
    /// </summary>
    public enum ContourOrientation
    {
        /// <summary>
        /// The explicit values suggest they are stored, so keep them unchanged.
        /// </summary>
        RightHanded = 0,
        LeftHanded = 1
    }
}
