// Stand-in for Fabric's LanguageProperties: one entry of FabricManager's language table; the game reads no field of it.
namespace Fabric
{
    [System.Serializable]
    public class LanguageProperties
    {
    }
}
