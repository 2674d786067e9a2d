namespace Belranix.Store {

    /// <summary>
    /// Define the types of store items supported by the store system.
    /// </summary>
    public enum StoreItemsType {
        /// <summary>
        /// Values count up from zero; reordering changes Unity-serialized ints.
        /// </summary>
        Material,
        Textures,
        Sprite,
        Event
    }
}
