/*
 * Rescans VST plug-ins. It first counts every DLL under the configured VST folders, searching
 * subfolders too. Each status callback from the rescan then becomes a percentage on the progress
 * form.
 */
using System.Windows.Forms;
using AudioBotPlugIns;
using System.IO;

namespace AudioBot
{
    public class RescanVSTPlugInsWorker : Worker
    {
        public override void Process(ProgressForm progressForm)
        {
            int totalNumberDlls = 0;

            Program.Settings.VSTFolders.ForEach(delegate(string dir) { totalNumberDlls += Directory.GetFiles(dir, "*.dll", SearchOption.AllDirectories).Length; });

            int currentDll = 0;

            Program.PlugInManager.RescanVSTPlugIns(delegate(string status)
                {
                    ushort percent = 0;
                    // Each callback advances the counter by one: with 4 DLLs the second gives
                    // 2*100/4 = 50. A zero count keeps percent at 0 instead of dividing by zero.
                    if (totalNumberDlls != 0) percent = ((ushort)(++currentDll * 100 / totalNumberDlls));
                    progressForm.Update(new string[] { status }, percent);
                }, "");    
        }
    }
}
