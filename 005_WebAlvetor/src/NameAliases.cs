/*
 * Maps a name to its alias from a fixed two-entry table, ignoring case, and returns the name
 * unchanged when it has no alias.
 */
using System;
using System.Collections.Generic;

internal static class NameAliases
{
  private static readonly Dictionary<string, string> aliases;

  static NameAliases()
  {
    aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    aliases.Add(StringTable.cin(301763992), StringTable.cin(301762932));
    aliases.Add(StringTable.cin(301763980), StringTable.cin(301763970));
  }

  public static string ResolveAlias(string name)
  {
    // A null name throws here, because Dictionary lookups reject null keys.
    if (aliases.TryGetValue(name, out string alias))
      return alias;
    return name;
  }
}
