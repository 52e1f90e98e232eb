/*
 * Runs ffmpeg as a child process that records a channel's livelink to a file, and stops it
 * gracefully. ConvertVideo starts the process with redirected streams and keeps the last ten lines
 * of its combined output and error text. It raises RecordExitInfo with those lines when the
 * process ends. The process and its id are stored on the DataItem, and StopConvertVideo later asks
 * that process to quit through standard input so ffmpeg can finish the file.
 */
using LiveDownloadYoutube.util;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LiveDownloadYoutube.model.live
{
    /// <summary>
    /// 用ffmpeg录制直播
    /// </summary>
    public class LiveSaveClass
    {
        public delegate void CommandFormLiveSaveClassHandler(object sender, LiveDownloadNetEventArgs dt);
        public event CommandFormLiveSaveClassHandler CommandFormLiveSaveClass;

        /// <summary>
        /// 把data.livelink录制到outputPath，isCopy：不转码直接复制流，isShowWindow：显示ffmpeg窗口
        /// </summary>
        public Process ConvertVideo(DataItem data, string outputPath, bool isCopy, bool isShowWindow)
        {
            // The executable comes from the ffmpeg_path setting, which falls back to ffmpeg on the
            // search path. Standard input must be redirected so StopConvertVideo can send q.
            ProcessStartInfo info = new ProcessStartInfo(Setting.getConfig("ffmpeg_path").ToString())
            {
                UseShellExecute = false,
                CreateNoWindow = !isShowWindow,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // ArgumentList passes each item as a separate argument, so spaces in the link or path
            // need no quoting. -y overwrites an existing output file.
            foreach (string arg in new[] { "-hide_banner", "-nostats", "-y", "-i", data.livelink })
            {
                info.ArgumentList.Add(arg);
            }
            // Without -c copy, ffmpeg re-encodes the stream for the output format.
            if (isCopy)
            {
                info.ArgumentList.Add("-c");
                info.ArgumentList.Add("copy");
            }
            info.ArgumentList.Add(outputPath);
            Process process = new Process { StartInfo = info, EnableRaisingEvents = true };
            Queue<string> lines = new Queue<string>();
            DataReceivedEventHandler output = (sender, e) =>
            {
                if (e.Data == null)
                {
                    return;
                }
                lock (lines)
                {
                    lines.Enqueue(e.Data);
                    if (lines.Count > 10)
                    {
                        lines.Dequeue();
                    }
                }
            };
            process.OutputDataReceived += output;
            process.ErrorDataReceived += output;
            process.Exited += (sender, e) =>
            {
                // WaitForExit without a timeout waits until both redirected streams have been read
                // to the end, so the final lines are in the queue before RecordExitInfo is raised.
                process.WaitForExit();
                CommandFormLiveSaveClass?.Invoke(this, new LiveDownloadNetEventArgs("RecordExitInfo", string.Join(Environment.NewLine, lines)));
            };
            process.Start();
            // Asynchronous reading can begin only after Start. Reading the redirected streams
            // keeps the ffmpeg pipes from filling and stalling it.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            data.process = process;
            data.fid = process.Id;
            return process;
        }

        /// <summary>
        /// 向ffmpeg写q，让它正常结束并写完文件
        /// </summary>
        public void StopConvertVideo(Process process)
        {
            try
            {
                if (process != null && !process.HasExited)
                {
                    // q asks ffmpeg to stop and finalize the output. Any exception from the check
                    // or the write is swallowed.
                    process.StandardInput.WriteLine("q");
                }
            }
            catch (Exception) { }
        }
    }
}
