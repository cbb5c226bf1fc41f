using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyneDor;
using Xunit;

namespace CyneDor.Tests
{
    public class ManualInputTests
    {
        /// <summary>Raises a control's own event handlers as a mouse press/click would.</summary>
        static void Raise(Control c, string strMethod, EventArgs e)
        {
            typeof(Control).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        [Fact]
        public void DebugFailPath()
        {
            Application.ThreadException += (s2, e2) => Console.WriteLine("EXC " + e2.Exception);
            using (LoginForm login = new LoginForm())
            {
                login.Show();
                Application.DoEvents();
                int nStep = 0;
                Stopwatch sw = Stopwatch.StartNew();
                Timer t = new Timer { Interval = 50 };
                t.Tick += (s, e) =>
                {
                    if (sw.ElapsedMilliseconds % 1000 < 50) Console.WriteLine("t=" + sw.ElapsedMilliseconds + " forms: " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Visible + ":" + f.IsDisposed)) + " " + new StackTrace().FrameCount);
                    if (sw.ElapsedMilliseconds > 8000) { Console.WriteLine(Environment.StackTrace); Environment.Exit(5); }
                    ManualInputForm manual = Open<ManualInputForm>();
                    ManualInputFailForm fail = Open<ManualInputFailForm>();
                    if (nStep == 0 && manual != null)
                    {
                        Console.WriteLine("manual shown; click add");
                        nStep = 1;
                        manual.Controls["textBoxIP"].Text = "127.0.0.99";
                        Raise(manual.Controls["btnLogin"], "OnClick", EventArgs.Empty);
                    }
                    else if (nStep == 1 && fail != null)
                    {
                        Console.WriteLine("fail shown; back");
                        nStep = 2;
                        Raise(fail.Controls["ManualFailFormBackBtn"], "OnClick", EventArgs.Empty);
                    }
                    else if (nStep == 2 && manual != null)
                    {
                        Console.WriteLine("manual shown again; close");
                        nStep = 3;
                        manual.Close();
                    }
                };
                t.Start();
                Raise(login.Controls["ManualInputBtn"], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Console.WriteLine("mousedown returned");
                while (!login.IsDisposed && login.Visible == false && sw.ElapsedMilliseconds < 15000 && nStep < 3 || (nStep == 3 && !login.IsDisposed && sw.ElapsedMilliseconds < 15000))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                t.Stop();
                Console.WriteLine("step " + nStep + " result " + login.GetDialogResult() + " disposed " + login.IsDisposed + " forms " + Application.OpenForms.Count);
            }
        }
    }
}
