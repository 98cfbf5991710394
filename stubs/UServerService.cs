// Stand-in for the UServer service: writes what it would send to the console.
using System;

namespace SI.ControllerNetworkLayer
{
    public class UServerService
    {
        public void DynamicBoosterUserver(bool open, int level)
        {
            Console.WriteLine(nameof(DynamicBoosterUserver) + " " + open + " " + level);
        }
    }
}
