using System.Linq;
using System.Threading.Tasks;
using DllWrapper.Register;
using DllWrapper.Weblog;
using Xunit;

public class RegisterWrapperSingletonTests
{
    [Fact]
    public void InstanceGivesOneWrapperToCallersOnSeveralThreads()
    {
        Task<RegisterWrapper>[] callers = Enumerable.Range(0, 16)
            .Select(i => Task.Run(() => RegisterWrapperSingleton.Instance()))
            .ToArray();
        Task.WaitAll(callers);
        Assert.NotNull(callers[0].Result);
        Assert.All(callers, caller => Assert.Same(callers[0].Result, caller.Result));
    }
}
