/// <summary>
/// Family relationship kinds, declared outside any namespace so callers use the name unqualified.
/// </summary>
public enum Relationship
{
  Brother,
  Father,
  Mother,
  Sister,
  Wife,
  Husband,
  Son,
  Daugther
}
