namespace Connect.MessengerNetwork.Interfaces
{
    /// <summary>
    /// A profile field grouped under SectionName; a null Options means free text instead of a
    /// drop-down.
    /// </summary>
    public interface IProfileLabel
    {
        string SectionName { get; }
        string Name { get; }
        
        /// <summary>
        /// Selectable drop-down options.
        /// If this is null, the option can be set to arbitrary text.
        /// </summary>
        [JetBrains.Annotations.CanBeNull] string[] Options { get; }
    }
}
