namespace DllWrapper.Register
{
  /// <summary>
  /// The registration object that RegisterWrapperSingleton hands out; this version gives it no
  /// members of its own.
  /// </summary>
  public class RegisterWrapper
  {
  }
}
