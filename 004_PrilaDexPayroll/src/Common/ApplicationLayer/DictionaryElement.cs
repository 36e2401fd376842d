/*
 * Holds one immutable dictionary entry whose equality and hash depend only on DictId and ValueId,
 * so entries with the same ids but different text, attribute or Guid are equal.
 */
using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer
{
  public class DictionaryElement: IEquatable<DictionaryElement>
  {
    #region Proprties
    public DictionaryName DictName { get; private set; }

    public string Value { get; private set; }

    public string Attribute { get; private set; }

    public int DictId { get; private set; }

    public int ValueId { get; private set; }

    public Guid? GuidId { get; private set; }

    public string DisplayAttrAndValue
    {
      // A null Attribute concatenates as empty, leaving the result starting with two spaces.
      get { return Attribute + "  " + Value; }
    }
    #endregion

    #region Constructors

    public DictionaryElement(string value, int dictId, int valueId)
    {
      Value = value;
      DictId = dictId;
      ValueId = valueId;
    }

    public DictionaryElement(DictionaryName dictName, string value, int dictId, int valueId, string attribute = null, Guid? guidId = null)
    {
      DictName = dictName;
      Value = value;
      DictId = dictId;
      ValueId = valueId;
      Attribute = attribute;
      GuidId = guidId;
    }

    /// <summary>
    /// DictId stays 0 here, so this element equals only entries whose DictId is also 0.
    /// </summary>
    public DictionaryElement(string value, int valueId)
    {
      Value = value;
      ValueId = valueId;
    }
    #endregion

    #region IEquatable
    public bool Equals(DictionaryElement other)
    {
      if (ReferenceEquals(other, null))
        return false;

      if (ReferenceEquals(other, this))
        return true;

      return ValueId == other.ValueId && DictId == other.DictId;
    }

    public sealed override bool Equals(object obj)
    {
      DictionaryElement asMyItem = obj as DictionaryElement;

      if (asMyItem == null)
        return false;

      // Delegates to the typed Equals; the id comparison is symmetric, so argument order does not
      // matter.
      return asMyItem.Equals(this);
    }

    public static bool operator ==(DictionaryElement myItem1, DictionaryElement myItem2)
    {
      // object.Equals returns true for two nulls, false for one null, and otherwise calls the
      // overridden Equals.
      return object.Equals(myItem1, myItem2);
    }

    public static bool operator !=(DictionaryElement myItem1, DictionaryElement myItem2)
    {
      return !(myItem1 == myItem2);
    }

    public override int GetHashCode()
    {
      // DictId 2 and ValueId 5 give 67.
      return DictId * 31 + ValueId;
    }
    #endregion
  }
}
