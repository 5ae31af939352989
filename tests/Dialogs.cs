using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests that show dialogs find them among all open forms, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Finds a dialog that the code under test shows modally, so that a test can close it.
    /// </summary>
    static class Dialogs
    {
        public static Form WaitFor(Func<Form, bool> match, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                try
                {
                    foreach (Form form in Application.OpenForms)
                        if (match(form) && form.Visible) return form;
                }
                catch (InvalidOperationException) { }
                Thread.Sleep(50);
            }
            return null;
        }

        public static void Close(Form form)
        {
            form.BeginInvoke(new MethodInvoker(form.Close));
        }
    }
}
