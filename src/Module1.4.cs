/// <summary>
/// The module's diagnostics: each message is formatted here and written by CAsyncTrace's thread.
/// </summary>
internal partial class Module1
{
    internal static void cxt(string what, int result)
    {
        CAsyncTrace.Enqueue(what + " result: {0}", result);
    }

    internal static void cxs(string format, string value)
    {
        CAsyncTrace.Enqueue(format, value);
    }
}
