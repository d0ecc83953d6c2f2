/*
 * Exposes a native MFileInfo pointer, kept in a private field, through a read-only property.
 */
namespace DllWrapper.FeedBack
{
    public class FileReportWrapper
    {
        #region Public object properties
        unsafe public MFileInfo* Info
        {
            get { return m_pInfo; }
        }
        #endregion
        #region Private object properties
        unsafe MFileInfo* m_pInfo;
        #endregion
    }
}
