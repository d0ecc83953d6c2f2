/*
 * Holds licence data as a mutable property bag. Each property reads and writes its own backing
 * field with no checks, so null strings or negative limits are stored as given. The default
 * constructor leaves strings null, numbers zero and IsAgent false.
 */
using System.Runtime.InteropServices;

namespace DllWrapper.Register
{
  public class LicenceInfo
  {
    private string key;
    private int pcLimit;
    private int deviceLimit;
    private int timeLimit;
    private ulong expireTime;
    private bool isAgent;
    private string functionId;

    public string Key
    {
      get
      {
        return this.key;
      }
      set
      {
        this.key = value;
      }
    }

    public int PCLimit
    {
      get
      {
        return this.pcLimit;
      }
      set
      {
        this.pcLimit = value;
      }
    }

    public int DeviceLimit
    {
      get
      {
        return this.deviceLimit;
      }
      set
      {
        this.deviceLimit = value;
      }
    }

    public int TimeLimit
    {
      get
      {
        return this.timeLimit;
      }
      set
      {
        this.timeLimit = value;
      }
    }

    public ulong ExpireTime
    {
      get
      {
        return this.expireTime;
      }
      set
      {
        this.expireTime = value;
      }
    }

    public bool IsAgent
    {
      // The U1 attributes marshal the bool as a single byte across interop instead of the default
      // four-byte Win32 BOOL.
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        return this.isAgent;
      }
      [param: MarshalAs(UnmanagedType.U1)] set
      {
        this.isAgent = value;
      }
    }

    public string FunctionID
    {
      get
      {
        return this.functionId;
      }
      set
      {
        this.functionId = value;
      }
    }

    public LicenceInfo()
    {
    }
  }
}
