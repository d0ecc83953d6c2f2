using System.Reflection;

[assembly: AssemblyVersion("3.2.2.1")]
