using System.Reflection;
[assembly: AssemblyProduct("Common")]
[assembly: AssemblyVersion("1.7.8346.22892")]
