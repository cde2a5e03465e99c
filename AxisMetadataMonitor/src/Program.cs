using System;
using System.Windows.Forms;

namespace AxisMetadataMonitor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Mono's settings keep in-place changes of a collection only once the property has been
            // assigned, so it is assigned to itself here and the capture history is saved.
            Properties.Settings.Default.CaptureUriHistory = Properties.Settings.Default.CaptureUriHistory;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UI.MainWindow());
        }
    }
}
