// Stand-in for GMHZ_Show, the ad service: a rewarded video is always ready and completes at once;
// an interstitial prints a line. Nothing is paid or stored.
using System;

public class GMHZ_Show
{
    public static GMHZ_Show Instance { get; } = new GMHZ_Show();

    public static bool IncentivizedAvailable { get { return true; } }

    /// <summary>Raised when a rewarded video has been watched to the end.</summary>
    public static event Action IncentivizedComplited;

    /// <summary>Raised when a rewarded video was closed early (never, here).</summary>
#pragma warning disable CS0067
    public static event Action IncentivizedIncomplited;
#pragma warning restore CS0067

    /// <summary>"Plays" a rewarded video: prints a line and raises IncentivizedComplited at once.</summary>
    public void ShowIncentivized()
    {
        Console.WriteLine("GMHZ_Show: rewarded video shown");
        IncentivizedComplited?.Invoke();
    }

    public void ShowNow() { Console.WriteLine("GMHZ_Show: interstitial shown"); }
}
