using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("ReSharper", "CheckNamespace")]
[assembly: SuppressMessage("ReSharper", "InconsistentNaming")]
[assembly: SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
[assembly: SuppressMessage("ReSharper", "UnusedMember.Global")]
