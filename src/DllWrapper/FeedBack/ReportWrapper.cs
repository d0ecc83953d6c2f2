/*
 * Keeps a native sbyte pointer as an identifier, returns it unchanged from GetID, and on Dispose
 * frees it through Module1.delete and clears the field.
 */
using System;

namespace DllWrapper.FeedBack
{
    #region types and enumerations
    #endregion

    public class ReportWrapper : IDisposable
    {
        #region Public object functions
        unsafe public sbyte* GetID()
        {
            return m_pID;
        }
        #endregion
        #region Public object functions
        #endregion
        #region Private object functions
        unsafe private void ReleaseId()
        {
            Module1.delete((void*)m_pID, 1);
            // Clearing the field makes later GetID calls return null, not the freed address.
            m_pID = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path frees the pointer; with disposing false nothing is
            // released.
            if (disposing)
            {
                ReleaseId();
                return;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Public object properties
        #endregion
        #region Private object properties
        unsafe sbyte* m_pID;
        #endregion
    }


}
