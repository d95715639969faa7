// Stand-in for AcWin7Hlpr.exe, the helper exe that comes with the installed product and is not
// rebuilt here. The program starts it as "AcWin7Hlpr.exe createjumplist" after a profile's settings
// change; this plain stand-in accepts that command and exits with 0, and anything else with 1.
namespace AcWin7Hlpr
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return (args.Length == 1 && args[0] == "createjumplist") ? 0 : 1;
        }
    }
}
