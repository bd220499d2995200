namespace FullSerializer {

    /// <summary>
    /// Determines the kind of serialization that should be performed on a given
    /// type. This information is stored via the fsObjectAttribute.
    /// </summary>
    public enum fsMemberSerialization {
        /// <summary>
        /// Only fields that are specifically marked ([fsProperty] or [fsObject]) are
        /// included in serialization.
        /// </summary>
        OptIn,

        /// <summary>
        /// All fields except ones marked with the [fsIgnore] attribute are serialized.
        /// For example someType.publicField = "asdf" will be serialized.
        /// </summary>
        OptOut,

        /// <summary>
        /// All fields AND properties are serialized. For example someType.publicField =
        /// "asdf" and someType.publicProperty = "asdf" will be serialized. Properties
        /// can be ignored with the [fsIgnore] attribute.
        /// </summary>
        Default
    }
}
