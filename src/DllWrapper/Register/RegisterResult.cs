/*
 * Outcome codes for a registration check. NONE is -1, and COUNT is 9, the number of codes from
 * SUCCESS to NO_NETWORK.
 */
namespace DllWrapper.Register
{
  public enum RegisterResult
  {
    REGISTER_RESULT_NONE = -1,
    REGISTER_RESULT_SUCCESS = 0,
    REGISTER_RESULT_CODE_INVALID = 1,
    REGISTER_RESULT_EMAI_LINVALID = 2,
    REGISTER_RESULT_EXPIRE = 3,
    REGISTER_RESULT_PC_LIMITED = 4,
    REGISTER_RESULT_BLACKLIST = 5,
    REGISTER_RESULT_NO_BUY_ITEM = 6,
    REGISTER_RESULT_DEVICE_LIMITED = 7,
    REGISTER_RESULT_NO_NETWORK = 8,
    REGISTER_RESULT_COUNT = 9,
  }
}
