// The tests reach Encryption.MD5, which is internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
