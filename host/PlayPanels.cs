// (filled by its issue)
static class PlayPanels
{
    public static void Register() { }
}
