/*
 * Checks that Instance() returns one non-null wrapper to eight threads that call it at once.
 */
using System.Linq;
using System.Threading;
using DllWrapper.Register;
using DllWrapper.Weblog;
using Xunit;

public class RegisterWrapperSingletonTests
{
    [Fact]
    public void InstanceGivesOneWrapperToCallersOnSeveralThreads()
    {
        const int callers = 8;
        RegisterWrapper[] seen = new RegisterWrapper[callers];
        // The barrier releases all eight threads together, so their first calls overlap as closely
        // as possible.
        using (Barrier start = new Barrier(callers))
        {
            Thread[] threads = Enumerable.Range(0, callers)
                .Select(i => new Thread(() => { start.SignalAndWait(); seen[i] = RegisterWrapperSingleton.Instance(); }))
                .ToArray();
            foreach (Thread thread in threads)
            {
                thread.Start();
            }
            foreach (Thread thread in threads)
            {
                thread.Join();
            }
        }
        Assert.NotNull(seen[0]);
        Assert.All(seen, wrapper => Assert.Same(seen[0], wrapper));
    }
}
