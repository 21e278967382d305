// (filled by its issue)
static class Movies
{
    public static void Register() { }
}
