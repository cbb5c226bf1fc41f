[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CyneDor.Tests")]
