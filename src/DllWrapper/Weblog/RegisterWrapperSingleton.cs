/*
 * Lazily creates one shared RegisterWrapper with double-checked locking: the outer null test skips
 * the mutex once the instance exists, and the inner test keeps two waiting threads from each
 * creating one.
 */
using System.Threading;

namespace DllWrapper.Weblog
{
  public class RegisterWrapperSingleton
  {
    protected static System.Threading.Mutex StateMutex = new System.Threading.Mutex();
    protected static DllWrapper.Register.RegisterWrapper _instance;

    public static DllWrapper.Register.RegisterWrapper Instance()
    {
      if (RegisterWrapperSingleton._instance == null)
      {
        RegisterWrapperSingleton.StateMutex.WaitOne();
        try
        {
          if (RegisterWrapperSingleton._instance == null)
            RegisterWrapperSingleton._instance = new DllWrapper.Register.RegisterWrapper();
        }
        finally
        {
          // Releasing in finally frees the mutex even if the constructor throws; _instance then
          // stays null and the next call tries again.
          RegisterWrapperSingleton.StateMutex.ReleaseMutex();
        }
      }
      return RegisterWrapperSingleton._instance;
    }

    protected RegisterWrapperSingleton()
    {
    }
  }
}
