/*
 * Plain holder of six strings and two dictionaries created empty. Being readonly, each dictionary
 * field keeps its instance for the object's lifetime.
 */
using System.Collections.Generic;
internal sealed class ResourceContext {
public string Id,Name,Path,Source,Target,Kind;
public readonly Dictionary<string,string> Attributes=new Dictionary<string,string>();
public readonly Dictionary<string,string> Properties=new Dictionary<string,string>();
public ResourceContext() {}
}
