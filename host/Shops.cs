// (filled by its issue)
static class Shops
{
    public static void Register() { }
}
