/// <summary>
/// What a box holds: plain energy, energy of one of the five elements as GlobleHelper numbers them,
/// an enemy, a herb or a law.
/// </summary>
public enum BoxType
{
    Normal = 0,
    Wood = 1,
    Fire = 2,
    Water = 3,
    Earth = 4,
    Metal = 5,
    Enemy,
    Elixir,
    Equipment,
}
