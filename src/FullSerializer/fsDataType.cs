namespace FullSerializer {
    /// <summary>
    /// The possible type of an fsData instance.
    /// </summary>
    public enum fsDataType {
        /// <summary>
        /// The order of members sets their underlying integer values; appending keeps existing
        /// values stable.
        /// </summary>
        Array,
        Object,
        Double,
        Int64,
        Boolean,
        String,
        Null
    }
}
