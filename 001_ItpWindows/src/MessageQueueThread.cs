/// <summary>
/// Shows queued messages one at a time, each in a modal message box with the same caption, on a
/// background thread. Other threads add messages through Enqueue and EnqueueRange, and every access
/// locks the list itself. The thread body drains the list and returns as soon as it finds the list
/// empty.
/// </summary>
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
        lock (messages)
        {
            messages.Add(message);
        }
    }
    public void EnqueueRange(string[] items)
    {
        lock (messages)
        {
            messages.AddRange(items);
        }
    }
    private bool IsEmpty()
    {
        lock (messages)
        {
            return messages.Count == 0;
        }
    }
    private string Dequeue()
    {
        lock (messages)
        {
            var message = messages[0];
            messages.RemoveAt(0);
            return message;
        }
    }
    protected override void Thread()
    {
        // The emptiness check and the removal each take the lock separately. Messages added while
        // a box is open are still shown in turn, but ones added after the final empty check are
        // not.
        while (!IsEmpty())
        {
            var form = new ItpWindows.Forms.FormMessageBox(Dequeue(), caption, true);
            try
            {
                form.ShowDialog();
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
