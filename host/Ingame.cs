// (filled by its issue)
static class Ingame
{
    public static void Register() { }
}
