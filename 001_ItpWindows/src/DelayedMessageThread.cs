/// <summary>
/// Waits a random time, optionally shows one modal message box, and then ends the whole process.
/// The wait goes through BackgroundThread.Sleep on a private BackgroundThread instance.
/// </summary>
internal sealed class DelayedMessageThread : PridaDor.Services.Threads.BaseThread
{
    private readonly int minDelay;
    private readonly int maxDelay;
    private readonly string message;
    private readonly string caption;
    private readonly PridaDor.Services.Threads.BackgroundThread backgroundThread = new PridaDor.Services.Threads.BackgroundThread();
    public DelayedMessageThread(string message, string caption, int minDelay, int maxDelay)
    {
        this.caption = caption;
        this.message = message;
        this.minDelay = minDelay;
        this.maxDelay = maxDelay;
    }
    protected override void Thread()
    {
        // Random.Next excludes the upper bound, so with 1000 and 5000 the delay is 1000 to 4999.
        var delay = new System.Random().Next(minDelay, maxDelay);
        PridaDor.Services.Threads.BackgroundThread.Sleep(backgroundThread, delay);
        if (!string.IsNullOrEmpty(message))
        {
            var form = new ItpWindows.Forms.FormMessageBox(message, caption, true);
            try
            {
                form.ShowDialog();
            }
            finally
            {
                form.Dispose();
            }
        }
        // Runs whether or not a message was shown, and ends every thread of the process with exit
        // code 0.
        System.Environment.Exit(0);
    }
}
