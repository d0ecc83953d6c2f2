/*
 * Wraps a caller-supplied native web-log pointer and a natively allocated collector object for
 * event reporting. The constructor allocates and constructs the collector. Init stores the product
 * name and version. Report passes its arguments to CoreFuncProcessReport. Dispose frees the
 * collector.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DllWrapper.Weblog
{
	internal partial class TSDataReport : IReport, IDisposable
	{
		private unsafe IWebLog* m_pWebLog;

		private unsafe TSDataCollectCreate* m_tsDataCollectCreate;

		private string m_productName;

		private string m_productVersion;

		private int m_uploadCount;

		public unsafe TSDataReport(IWebLog* pWebLog)
		{
			m_pWebLog = pWebLog;
			m_productName = null;
			m_productVersion = null;
			m_uploadCount = 0;
			// Allocates one byte, then runs the native constructor on it; if construction throws,
			// flag is still false and the catch deletes the byte before rethrowing.
			TSDataCollectCreate* ptr = (TSDataCollectCreate*)NativeModule.@new(1uL);
			bool flag = false;
			TSDataCollectCreate* result2;
			try
			{
				if (ptr != null)
				{
					TSDataCollectCreate* result = NativeModule.ConstructTSDataCollectCreate(ptr);
					flag = true;
					result2 = result;
				}
				else
				{
					result2 = null;
					flag = true;
				}
			}
			catch
			{
				if (!flag)
				{
					NativeModule.delete(ptr, 1uL);
				}
				throw;
			}
			m_tsDataCollectCreate = result2;
		}

		private unsafe void ReleaseResources()
		{
			if (m_pWebLog != null)
			{
				// The web-log pointer is only cleared, never deleted here; the collector is
				// deleted and nulled, so a repeated call skips it.
				m_pWebLog = null;
			}
			TSDataCollectCreate* ptr = m_tsDataCollectCreate;
			if (ptr != null)
			{
				NativeModule.delete(ptr, 1uL);
				m_tsDataCollectCreate = null;
			}
		}

		public void Init(string product_name, string product_version)
		{
			m_productName = product_name;
			m_productVersion = product_version;
		}

		public virtual int Report(int pid, string category, string action, Dictionary<string, string> labels, string dimension, string account)
		{
			// Two null arguments and a zero fill the three parameters after pid.
			return CoreFuncProcessReport(pid, null, null, 0, category, action, labels, dimension, account);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only an explicit Dispose call passes true; with false nothing is released.
			if (disposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
