// Stand-in for MIBEVO_Show, the second ad service: ShowNow prints a line that an interstitial was
// shown. Nothing is paid or stored.
using System;

public class MIBEVO_Show
{
    public static MIBEVO_Show Instance { get; } = new MIBEVO_Show();

    public bool show_on_timer;

    public void ShowNow() { Console.WriteLine("MIBEVO_Show: interstitial shown"); }
}
