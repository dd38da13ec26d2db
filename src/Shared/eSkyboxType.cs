/*
 * Skybox kinds; SKY_GRAVEYARD is set to 4, skipping 3, so MAX equals 5.
 */
namespace Shared
{
    public enum eSkyboxType
    {
        SKY_ISLAND,
        SKY_WESTERN,
        SKY_SNOW,
        SKY_GRAVEYARD = 4,
        MAX
    }
}
