// The client's tests reach the internal classes the program joins (SysManager, SceneManager, ...).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Geo.Tests")]
