// Stand-in for Steamworks.NET's SteamManager: stands in for a running Steam client, so it always reports itself initialized.
public static class SteamManager
{
    public static bool Initialized
    {
        get { return true; }
    }
}
