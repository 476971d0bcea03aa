/*
 * Checks that starting a server from a missing path returns false and shows ten message boxes. The
 * call runs on a background STA thread whose Forms timer counts and closes each visible message
 * box every 50 ms, so no box waits for a user.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NorleTor;
using Xunit;

namespace clsImgAggrPrj.Tests
{
    public class RemoteTraceFuncTests
    {
        [Fact]
        public void Server_that_cannot_start_is_given_up_after_ten_tries()
        {
            bool bRet = true;
            int iBoxes = 0;
            // The start runs on its own thread, so a start that never gives up fails the Join.
            Thread th = new Thread(() =>
            {
                System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer { Interval = 50 };
                tm.Tick += (s, e) =>
                {
                    // ToList copies the matches first, because closing a form changes OpenForms
                    // during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        iBoxes++;
                        f.Close();
                    }
                };
                tm.Start();
                bRet = new clsRemoteTraceFunc().StartServerExe("/nonexistent/server.exe", false, new System.Drawing.Point(0, 0), 1, "P", "M", 10, false);
                tm.Dispose();
            }) { IsBackground = true };
            // STA lets this thread host the Forms timer and the dialogs.
            th.SetApartmentState(ApartmentState.STA);
            th.Start();

            Assert.True(th.Join(60000));
            Assert.False(bRet);
            // The expected 10 matches the tries argument passed to StartServerExe.
            Assert.Equal(10, iBoxes);
        }
    }
}
