/*
 * Page identifiers where NONE is -1 and COUNT is two.
 */
namespace DllWrapper.Register
{
  public enum WebPage
  {
    WEB_PAGE_NONE = -1,
    WEB_PAGE_INSTALL_FINISH = 0,
    WEB_PAGE_UPDATE_FINISH = 1,
    WEB_PAGE_COUNT = 2,
  }
}
