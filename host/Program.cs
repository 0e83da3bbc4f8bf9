// The start: plays Unity's part. It loads the first scene, then reads the host's commands from standard
// input (typed or piped) until "quit" or the end of the input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Boot();
            Shell shell = new Shell(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!shell.Execute(line))
                {
                    break;
                }
            }
            return 0;
        }
    }
}
