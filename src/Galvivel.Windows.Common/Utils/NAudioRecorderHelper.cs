/*
 * Records microphone audio to a WAV file as 16 kHz, 16-bit mono PCM with NAudio, through one
 * shared instance. Callers choose a path with CreateRecorderFile or SetFileName before StartRec,
 * because StartRec opens the writer on the current fileName. While recording, each captured buffer
 * is appended and flushed, and capture stops once more than 60 seconds have passed since the
 * start. Pausing stops capture but keeps the writer open, so StartRec resumes into the same file.
 * StopRec and the RecordingStopped handler share the work of releasing the capture device and the
 * writer.
 */
using NAudio.Wave;
using System;
using System.Diagnostics;
using System.IO;

namespace Galvivel.Windows.Common.Utils
{
    public class NAudioRecorderHelper
    {
        private static readonly object Locker = new object();
        private static NAudioRecorderHelper _uniqueInstance;
        public WaveInEvent waveSource = null;
        public WaveFileWriter waveFile = null;
        /// <summary>
        /// Reset only on a fresh start and not on resume, so time spent paused counts toward the
        /// 60-second limit.
        /// </summary>
        System.DateTime startTime = System.DateTime.Now;

        private string fileName = string.Empty;

        /// <summary>
        /// Lets the RecordingStopped handler tell a pause apart from a real stop.
        /// </summary>
        private bool paused = false;

        private NAudioRecorderHelper()
        {
        }

        public static NAudioRecorderHelper GetInstance()
        {
            lock (Locker)
            {
                if (_uniqueInstance == null)
                {
                    _uniqueInstance = new NAudioRecorderHelper();
                }
            }
            return _uniqueInstance;
        }

        public string CreateRecorderFile()
        {
            // Stops any active recording and deletes the file at the previous path before a new
            // name is chosen.
            this.StopPreRecording();
            var recorderFolder = Path.Combine(CommonUtils.GetApplicationDirectory(), "Recorder");
            if (!Directory.Exists(recorderFolder))
            {
                Directory.CreateDirectory(recorderFolder);
            }

            // The name includes milliseconds, so two files created within the same second still
            // get different names.
            fileName = string.Format("{0:yyyyMMddHHmmssfff}.wav", System.DateTime.Now);
            fileName = System.IO.Path.Combine(recorderFolder, fileName);

            return fileName;
        }

        public string GetRecorderFileName()
        {
            return fileName;
        }

        /// <summary>
        /// 前置处理
        /// </summary>
        private void StopPreRecording()
        {
            try
            {
                if (waveSource != null)
                {
                    this.StopRec();
                }
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        public void StartRec()
        {
            // Resuming reuses the existing device and writer, so new audio continues in the same
            // file.
            if (paused && waveSource != null)
            {
                paused = false;
                waveSource.StartRecording();
                return;
            }
            paused = false;
            startTime = System.DateTime.Now;
            waveSource = new WaveInEvent();

            waveSource.WaveFormat = new WaveFormat(16000, 16, 1);   //创建一个音频输入源，采样长度为16bit的单声道数据
            waveSource.DataAvailable += new EventHandler<WaveInEventArgs>(waveSource_DataAvailable); //开始录音时触发采集数据功能
            waveSource.RecordingStopped += new EventHandler<StoppedEventArgs>(waveSource_RecordingStopped); //停止录音时将音频流转换为文件
            waveFile = new WaveFileWriter(fileName, waveSource.WaveFormat);
            waveSource.StartRecording();
        }
        public void StopRec()
        {
            if (waveSource == null)
            {
                return;
            }

            // While paused, capture has already stopped and the handler returned early, so the
            // device is disposed here; otherwise StopRecording raises RecordingStopped, which
            // disposes it.
            if (paused)
            {
                paused = false;
                waveSource.Dispose();
                waveSource = null;
            }
            else
            {
                waveSource.StopRecording();
            }
            // Disposing the writer finishes the WAV file, so it has to happen on every stop path.
            if (waveFile != null)
            {
                waveFile.Dispose();
                waveFile = null;
            }
        }

        public void PauseRec()
        {
            if (waveSource == null || paused)
            {
                return;
            }
            paused = true;
            // StopRecording raises RecordingStopped, which sees paused and leaves the device and
            // writer alive for resuming.
            waveSource.StopRecording();
        }

        public void SetFileName(string fileName)
        {
            this.fileName = fileName;
        }

        //采集数据并将音频流转换为文件//
        void waveSource_DataAvailable(object sender, WaveInEventArgs e)
        {
            if (waveFile != null)
            {
                waveFile.Write(e.Buffer, 0, e.BytesRecorded);//指定inputstream中开始读取的位置,和读取的字节数。
                waveFile.Flush();//确保所有的数据从buffers都被返还。
            }

            // Checked after every buffer; once more than 60 seconds have passed since startTime,
            // the recording ends.
            if ((System.DateTime.Now - startTime).TotalSeconds > 60)
            {
                //结束时间已经到，停止录音。
                StopRec();
            }
        }
        //停止录音//
        void waveSource_RecordingStopped(object sender, StoppedEventArgs e)
        {
            // Returning on pause keeps the device and writer so StartRec can resume.
            if (paused)
            {
                return;
            }

            // These may already be null because StopRec clears the writer, and in the paused case
            // the device, first.
            if (waveSource != null)
            {
                waveSource.Dispose();
                waveSource = null;
            }

            if (waveFile != null)
            {
                waveFile.Dispose();
                waveFile = null;
            }
        }
    }
}
