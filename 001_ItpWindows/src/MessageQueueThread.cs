internal sealed class MessageQueueThread : PridaDor.Services.Threads.BaseThread
{
    private readonly string caption;
    private readonly System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
    public MessageQueueThread(string caption)
    {
        this.caption = caption;
    }
    public void Enqueue(string message)
    {
        // Every access to the list locks it, because producers may enqueue while this thread
        // drains it.
        System.Collections.Generic.List<string> sync = messages;
        System.Threading.Monitor.Enter(sync);
        try
        {
            messages.Add(message);
        }
        finally
        {
            System.Threading.Monitor.Exit(sync);
        }
    }
    public void EnqueueRange(string[] items)
    {
        System.Collections.Generic.List<string> sync = messages;
        System.Threading.Monitor.Enter(sync);
        try
        {
            messages.AddRange(items);
        }
        finally
        {
            System.Threading.Monitor.Exit(sync);
        }
    }
    private bool IsEmpty()
    {
        System.Collections.Generic.List<string> sync = messages;
        System.Threading.Monitor.Enter(sync);
        try
        {
            return messages.Count == 0;
        }
        finally
        {
            System.Threading.Monitor.Exit(sync);
        }
    }
    private string Dequeue()
    {
        System.Collections.Generic.List<string> sync = messages;
        System.Threading.Monitor.Enter(sync);
        try
        {
            // Caller must know the list is non-empty; only this thread removes items, so the
            // earlier check holds.
            var message = messages[0];
            messages.RemoveAt(0);
            return message;
        }
        finally
        {
            System.Threading.Monitor.Exit(sync);
        }
    }
    /// <summary>
    /// Each dialog is modal, so messages are shown one at a time in FIFO order, and messages added
    /// during display are still shown.
    /// </summary>
    protected override void Thread()
    {
        while (!IsEmpty())
        {
            var form = new ItpWindows.Forms.FormMessageBox(Dequeue(), caption, true);
            try
            {
                form.ShowDialog();
            }
            finally
            {
                ((System.IDisposable) form).Dispose();
            }
        }
    }
}
