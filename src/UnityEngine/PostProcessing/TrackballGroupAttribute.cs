namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Use this attribute to group together all your field with a `TrackballAttribute`.
    /// <example>
    /// For example:
    /// <code>
    /// [TrackballGroup]
    /// public Vector4Param lift;
    /// [TrackballGroup]
    /// public Vector4Param gamma;
    /// [TrackballGroup]
    /// public Vector4Param gain;
    /// </code>
    /// All 3 will be grouped together on the same row in the editor.
    /// </example>
    /// </summary>
    public sealed class TrackballGroupAttribute : PropertyAttribute {}
}
