// Stand-in for AppAdvisory.VSRATE.RateUsManager (the rate-us plug-in): the request to rate the app
// prints a line; nothing is rated.
using System;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsMessage() { Console.WriteLine("RateUsManager: rate-us message shown"); }
    }
}
