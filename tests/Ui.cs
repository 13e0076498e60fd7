using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly)]
[assembly: AssemblyFixture(typeof(IEC1107C_4P.Tests.Ui.Shutdown))]

namespace IEC1107C_4P.Tests
{
    /// <summary>
    /// Runs test bodies on one UI thread with a Windows Forms synchronization context, and answers
    /// the modal boxes that they lead to: a message box is recorded in Messages and closed with
    /// MessageAnswer, any other modal form is handed to Dialog.
    /// </summary>
    static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        public static DialogResult MessageAnswer = DialogResult.OK;
        public static Action<Form> Dialog;
        static int seen;
        static Exception dialogError;
        static Control marshal;

        /// <summary>
        /// Mono 6.8 can crash at exit when it aborts the runner's last thread pool work item, a
        /// Task.Delay, while that thread still has to ready the types involved: they are readied
        /// before the first test.
        /// </summary>
        public sealed class Shutdown
        {
            public Shutdown()
            {
                RuntimeHelpers.RunClassConstructor(typeof(ThreadAbortException).TypeHandle);
                Task.Delay(1).Wait();
            }
        }

        static void Start()
        {
            Exception failure = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                try
                {
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    marshal = new Control();
                    marshal.CreateControl();
                    System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer { Interval = 50 };
                    watcher.Tick += delegate { AnswerModal(); };
                    watcher.Start();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                ready.Set();
                if (failure == null)
                    Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            if (failure != null)
                throw failure;
        }

        public static void Run(Action body)
        {
            if (marshal == null)
                Start();
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            marshal.BeginInvoke((MethodInvoker)delegate
            {
                Messages.Clear();
                seen = 0;
                dialogError = null;
                MessageAnswer = DialogResult.OK;
                Dialog = null;
                try { body(); }
                catch (Exception e) { error = e; }
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    form.Close();
                error = error ?? dialogError;
                done.Set();
            });
            done.WaitOne();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Pumps messages until the condition holds; fails after the timeout.</summary>
        public static void Until(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out; messages: " + string.Join(" | ", Messages));
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Pumps messages until the next message box has been answered, and returns its text.</summary>
        public static string NextMessage(int milliseconds = 5000)
        {
            Until(() => Messages.Count > seen, milliseconds);
            return Messages[seen++];
        }

        static void AnswerModal()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(form));
                    form.DialogResult = MessageAnswer;
                }
                else if (Dialog != null && form.Tag == null)
                {
                    // Posted, not run here: the timer does not tick again while its handler runs.
                    form.Tag = "answered";
                    marshal.BeginInvoke((MethodInvoker)delegate
                    {
                        try { Dialog(form); }
                        catch (Exception e) { dialogError = e; form.Close(); }
                    });
                }
            }
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(owner, args);
        }

        public static void Click(object owner, string button)
        {
            Get<Button>(owner, button).PerformClick();
        }

        /// <summary>All controls below a container, at every depth.</summary>
        public static IEnumerable<Control> All(Control container)
        {
            foreach (Control c in container.Controls)
            {
                yield return c;
                foreach (Control inner in All(c))
                    yield return inner;
            }
        }
    }
}
