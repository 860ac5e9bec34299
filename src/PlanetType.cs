/// <summary>
/// The numbers name the planet textures, as in "planet_light_1".
/// </summary>
public enum PlanetType
{
    Planet1 = 1,
    Planet2 = 2,
    Planet3 = 3,
    Planet4 = 4,
}
