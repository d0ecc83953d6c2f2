/*
 * Declares the callback signature that delivers a RegisterResult and its sender.
 */
namespace DllWrapper.Register
{
  public delegate void CheckRegisterValidEventHandler(object sender, RegisterResult state);
}
