/// <summary>
/// What a recipe makes: a herb or a law.
/// </summary>
public enum RecipeType
{
    Elixir,
    Equipment,
}
