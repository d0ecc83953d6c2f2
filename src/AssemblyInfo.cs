using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyVersion("3.2.2.1")]
[assembly: InternalsVisibleTo("DllWrapper.Tests")]
