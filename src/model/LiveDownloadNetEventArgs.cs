/*
 * Carries one string command and two optional untyped payloads between controls. obj and args
 * default to null, and each receiver casts them according to cmd.
 */
using System;

namespace LiveDownloadYoutube.model
{
    public class LiveDownloadNetEventArgs : EventArgs
    {
        public LiveDownloadNetEventArgs(string cmd, object obj = null, object args = null)
        {
            this.cmd = cmd;
            this.obj = obj;
            this.args = args;
        }
        public string cmd { get; set; }
        public object obj { get; set; }
        public object args { get; set; }
    }
}
