using System;
using System.Windows.Forms;

/// <summary>
/// Writes the state texts into a loaded popup page: the element "state" gets the licence or trial
/// state, "trialleft" the trial time left and "trialtotal" the trial length. A page without
/// these elements is left as it is.
/// </summary>
internal static class PopupContentFiller
{
    /// <summary>
    /// Trial registration pages. trialUnitsLeft is in minutes; -1 means no running trial, and
    /// trialLaunchesLeft is -1 without a launch limit.
    /// </summary>
    public static void Fill(HtmlDocument document, bool isActivated, bool isRegistered, bool isBlocked, bool isExpired,
        int trialUnitsLeft, bool trialLaunchesLimit, int trialLaunchesLeft)
    {
        Fill(document, isBlocked, isExpired);
        if (isRegistered)
        {
            return;
        }
        if (!isActivated || trialUnitsLeft < 0)
        {
            SetText(document, "state", "The trial is not running.");
            return;
        }
        var left = FormatMinutes(trialUnitsLeft) + " of the trial left";
        if (trialLaunchesLimit && trialLaunchesLeft >= 0)
        {
            left += string.Format(", {0} launches left", trialLaunchesLeft);
        }
        SetText(document, "trialleft", left + ".");
    }

    /// <summary>
    /// Registration pages without a trial.
    /// </summary>
    public static void Fill(HtmlDocument document, bool isBlocked, bool isExpired)
    {
        SetText(document, "state", isBlocked ? "The licence is blocked." : isExpired ? "The licence has expired." : string.Empty);
    }

    /// <summary>
    /// Activation pages; 0 minutes means no trial.
    /// </summary>
    public static void Fill(HtmlDocument document, int trialMinutesTotal)
    {
        SetText(document, "trialtotal", trialMinutesTotal > 0 ? "The trial lasts " + FormatMinutes(trialMinutesTotal) + "." : "There is no trial.");
    }

    /// <summary>
    /// Renewal pages carry no state text, so any placeholder for it is cleared.
    /// </summary>
    public static void Fill(HtmlDocument document)
    {
        SetText(document, "state", string.Empty);
    }

    private static string FormatMinutes(int minutes)
    {
        var time = TimeSpan.FromMinutes(minutes);
        return string.Format("{0} days {1} hours {2} minutes", (int)time.TotalDays, time.Hours, time.Minutes);
    }

    private static void SetText(HtmlDocument document, string id, string text)
    {
        var element = document.GetElementById(id);
        if (element != null)
        {
            element.InnerText = text;
        }
    }
}
