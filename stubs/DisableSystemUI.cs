// Stand-in for the Android plug-in call that hides the navigation bar: there is no device here,
// so there is nothing to hide.
public static class DisableSystemUI
{
    public static void DisableNavUI() { }
}
