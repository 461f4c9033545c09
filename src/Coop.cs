namespace PotatoShopTweaks
{
    // The co-op host owns the workers' stats and sends them to its guests, so a guest that
    // scaled them too would apply the multipliers a second time.
    internal static class Coop
    {
        internal static bool IsGuest
        {
            get { return CoopSession.IsConnected && !CoopSession.IsHost; }
        }
    }
}
