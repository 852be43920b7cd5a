using System;

namespace Torrimex.Obdatra.Applications.Chart
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
        }
    }
}
