namespace Connect.MessengerNetwork.Types
{

    /// <summary>
    /// Tell panel which panel to open.
    /// Done in this way to ensure panel can be kept open across plugin restarts.
    /// </summary>
    public enum MessengerNetworkStatus
    {
        /// <summary>
        /// Being first, this is the enum default, so an unset status reads as NotInstalled.
        /// </summary>
        NotInstalled,
        MissingCredentials,
        WrongCredentials,
        Synchronizing,
        Active
    }
}
