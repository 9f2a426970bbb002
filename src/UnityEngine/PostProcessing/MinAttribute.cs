namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Forces a minimum value on float attributes.
    /// </summary>
    public sealed class MinAttribute : PropertyAttribute
    {
        /// <summary>
        /// The minimum value allowed.
        /// </summary>
        public readonly float min;

        /// <summary>
        /// Forces a minimum value on float attributes.
        /// </summary>
        /// <param name="min">The minimum value allowed</param>
        public MinAttribute(float min) { this.min = min; }
    }
}
