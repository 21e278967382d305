// (filled by its issue)
static class MenuPanels
{
    public static void Register() { }
}
