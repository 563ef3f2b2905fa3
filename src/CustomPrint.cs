/*
 * Launches an external program with the given arguments directly, without the shell, and returns
 * true once it has started; it neither waits for the program nor reads its output.
 */
using System;
using System.Diagnostics;

namespace pos.ClientEntity
{
    public class CustomPrint
    {
        public CustomPrint()
        { }

        public bool StartProcess(string filename, string args)
        {
            try
            {
                using (Process p1 = new Process())
                {
                    ProcessStartInfo info = new ProcessStartInfo(filename, args);
                    p1.StartInfo = info;
                    p1.StartInfo.UseShellExecute = false;
                    p1.Start();
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
