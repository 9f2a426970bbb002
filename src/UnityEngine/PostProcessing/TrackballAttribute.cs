namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Use this attribute to create a trackball control.
    /// </summary>
    public sealed class TrackballAttribute : PropertyAttribute
    {
        /// <summary>
        /// The method name to use to display the trackball control.
        /// </summary>
        public readonly string method;

        /// <summary>
        /// Use this attribute to create a trackball control.
        /// </summary>
        /// <param name="method">The method name to use to display the trackball
        /// control</param>
        public TrackballAttribute(string method) { this.method = method; }
    }
}
