// (filled by its issue)
static class Complexes
{
    public static void Register() { }
}
