// Registers every scene and prefab the game loads by name, as Unity's build settings and Resources folder would.
public static class Game
{
    /// <summary>
    /// The scene Boot fills with the persistent managers.
    /// </summary>
    public const string FirstScene = "_init";

    public static void Register()
    {
        Boot.Register();
        Ingame.Register();
        Complexes.Register();
        PlayPanels.Register();
        Shops.Register();
        Helps.Register();
        MenuPanels.Register();
        Movies.Register();
    }
}
