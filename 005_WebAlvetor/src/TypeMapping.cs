/// <summary>
/// Records a source type, an optional target type and a mutable marked flag. Source and target are
/// fixed at construction, and the one-argument constructor leaves the target null, which
/// HasTargetType reports as false. Only the flag can change afterwards.
/// </summary>
internal sealed class TypeMapping
{
  private System.Type sourceType;
  private System.Type targetType;
  private bool marked;

  public TypeMapping(System.Type source)
    : this(source, (System.Type) null)
  {
  }

  public TypeMapping(System.Type source, System.Type target)
  {
    this.SetSourceType(source);
    this.SetTargetType(target);
  }

  public System.Type GetSourceType()
  {
    return this.sourceType;
  }

  private void SetSourceType(System.Type value)
  {
    this.sourceType = value;
  }

  public bool HasTargetType()
  {
    return this.GetTargetType() != (System.Type) null;
  }

  public System.Type GetTargetType()
  {
    return this.targetType;
  }

  private void SetTargetType(System.Type value)
  {
    this.targetType = value;
  }

  public bool IsMarked()
  {
    return this.marked;
  }

  public void SetMarked(bool value)
  {
    this.marked = value;
  }
}
