/*
 * Uploads a local file as a feedback attachment through the shared WeblogWrapper's legacy weblog.
 * Each static ReportFile or HeavyReportFile call creates a fresh FeedBack, fixes the sender and
 * calls UploadFile. ReportFile passes heavy as false and HeavyReportFile passes true, and an empty
 * remote folder is passed when none is given. UploadFile returns -1 without uploading when the
 * wrapper has no legacy weblog, and otherwise returns the weblog's own result. Dispose frees the
 * two native buffers only when disposing is true, and it nulls each one so a second call frees
 * nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace DllWrapper.FeedBack
{
    public unsafe partial class FeedBack : IDisposable
    {
        /// <summary>
        /// Set on each upload to the process-wide wrapper and held only as a reference, so Dispose
        /// here leaves the wrapper alone.
        /// </summary>
        private DllWrapper.Weblog.WeblogWrapper m_wrapper;
        private sbyte* m_attchmentID;
        private MFileInfo* m_pInfo;

        public static int ReportFile(int pid, string name, string remoteFolder, string local)
        {
            FeedBack feedBack = new FeedBack();
            return feedBack.UploadFile(pid, "attachment_win@mail.example", name, remoteFolder, local, false);
        }

        public static int ReportFile(int pid, string name, string local)
        {
            FeedBack feedBack = new FeedBack();
            return feedBack.UploadFile(pid, "attachment_win@mail.example", name, string.Empty, local, false);
        }

        public static int HeavyReportFile(int pid, string name, string remoteFolder, string local)
        {
            FeedBack feedBack = new FeedBack();
            return feedBack.UploadFile(pid, "attachment_win@mail.example", name, remoteFolder, local, true);
        }

        public static int HeavyReportFile(int pid, string name, string local)
        {
            FeedBack feedBack = new FeedBack();
            return feedBack.UploadFile(pid, "attachment_win@mail.example", name, string.Empty, local, true);
        }

        /// <summary>
        /// Uploads through the legacy weblog of the shared wrapper, so the monitor config that the
        /// reports use applies here too; a wrapper whose config failed gives a non-zero result.
        /// </summary>
        private int UploadFile(int pid, string sender, string name, string remoteFolder, string local, bool heavy)
        {
            // Instance() builds the wrapper on first use, which reads the monitor config and
            // starts its workers; this upload itself runs on the calling thread, not through the
            // wrapper's queues.
            m_wrapper = DllWrapper.Weblog.WeblogWrapper.Instance();
            IWebLog* webLog = m_wrapper.LegacyWebLog;
            if (webLog == null)
            {
                return -1;
            }
            return webLog->UploadFile(pid, sender, name, remoteFolder, local, heavy);
        }

        /// <summary>
        /// Frees each buffer with the size given to Module1.delete and nulls the field, so repeated
        /// calls are no-ops.
        /// </summary>
        private void ReleaseNativeBuffers()
        {
            if (m_attchmentID != null)
            {
                Module1.delete(m_attchmentID, 1u);
                m_attchmentID = null;
            }
            if (m_pInfo != null)
            {
                Module1.delete(m_pInfo, 1698u);
                m_pInfo = null;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseNativeBuffers();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
