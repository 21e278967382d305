// (filled by its issue)
static class Helps
{
    public static void Register() { }
}
