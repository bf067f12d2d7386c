// Stand-in host program: the start. Filled in with the plug-in's start (see README).
namespace FrontHost
{
    public static class Program
    {
        public static int Main(string[] args) => 0;
    }
}
