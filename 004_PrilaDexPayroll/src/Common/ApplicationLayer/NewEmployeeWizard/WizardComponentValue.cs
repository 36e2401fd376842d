/*
 * Holds one component value for the new-employee wizard: a component id, a packet id, a Begin–End
 * range and a map of typed attributes keyed by HrDataId. The Equals overloads compare it with
 * another wizard value or an HrDataComponentValue by id, range, attribute count and a set
 * difference of attributes. Copy builds a new instance with its own dictionary. Setters build each
 * key from the current CompId, so CompId must be set before attributes are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using Microsoft.Practices.Prism.Commands;
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.ApplicationLayer.Logic;
using PrilaDex.Payroll.ApplicationLayer.Misc;
using PrilaDex.Payroll.ApplicationLayer.ViewModels.Components;
using PrilaDex.Payroll.ApplicationLayer.ViewModels.Dictionaries;
using PrilaDex.Payroll.ApplicationLayer.ViewModels.Sections;
using PrilaDex.Payroll.Dao.Entity;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using PrilaDex.Payroll.Managment.Windows;
using PrilaDex.Payroll.DAL;
using PrilaDex.Payroll.ViewLayer;
using PrilaDex.Payroll.ViewLayer.Misc;
using PrilaDex.CMNLibs.Dictionaries;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard {
  public class WizardComponentValue : IEquatable<WizardComponentValue>, IEquatable<HrDataComponentValue> {
    public int CompId { get; set; }

    public bool Equals(WizardComponentValue other) {
      if(other == null) {
        return false;
      }
      // Counts are checked first because Except only finds attributes of other that are missing
      // here; since dictionary keys are unique, equal counts plus nothing missing makes the check
      // hold both ways.
      if(this.CompId == other.CompId
         && this.Begin == other.Begin
         && this.End == other.End
         &&this.Attributes.Count() == other.Attributes.Count()) {
        return !other.Attributes.Select(x => new HrDataAttribute(x.Key, x.Value)).Except(this.Attributes.Select(y => new HrDataAttribute(y.Key, y.Value))).Any();
      }
      return false;
    }

    public bool Equals(HrDataComponentValue other) {
      if(other is null) {
        return false;
      }
      if(this.CompId == other.CompId
         && this.Begin == other.Range.Begin
         && this.End == other.Range.End
         && other.Attributes.Count() == this.Attributes.Count()) {
        // Other's attributes are used as they are; only this side is projected to HrDataAttribute.
        return !other.Attributes.Except(this.Attributes.Select(y => new HrDataAttribute(y.Key, y.Value))).Any();
      }
      return false;
    }

    public WizardComponentValue() {
    }

    public WizardComponentValue Copy() {
      // The attribute dictionary is rebuilt, so adding or removing entries on the copy does not
      // change the original.
      return new WizardComponentValue {
        CompId = this.CompId,
        PacketId = this.PacketId,
        Begin = this.Begin,
        End = this.End,
        Attributes = Attributes.ToDictionary(x=>x.Key, x=>x.Value)
      };
    }

    public int PacketId { get; set; } = int.MinValue;

    public DateTime Begin { get; set; } = DateTime.MinValue;

    public DateTime End { get; set; } = DateTime.MaxValue;

    public Dictionary<HrDataId, HrDataValue> Attributes { get; set; } = new Dictionary<HrDataId, HrDataValue>();

    public HrDataValue GetHrData(HrDataId dataId) {
      // With no matching key, FirstOrDefault yields a default pair whose Value is null, so ??
      // returns an empty text value instead.
      return Attributes.FirstOrDefault(x=>x.Key==dataId).Value ?? HrDataValue.From((string)null);
    }

    public HrDataValue GetHrData(int attrId) {
      // Matches on AttrId alone; if several keys share it, the first enumerated wins.
      return Attributes.FirstOrDefault(x => x.Key.AttrId == attrId).Value ?? HrDataValue.From((string)null);
    }

    public void SetHrData(int attrId, string value) {
      Attributes[new HrDataId(CompId, attrId, HrValueType.Text)]=HrDataValue.From(value);
    }

    public void SetHrData(int attrId, double value) {
      Attributes[new HrDataId(CompId, attrId, HrValueType.Number)] = HrDataValue.From(value);
    }

    public void SetHrData(int attrId, double value, int nominator, int denominator) {
      Attributes[new HrDataId(CompId, attrId, HrValueType.Number)] =
        HrDataValue.From(value, nominator, denominator);
    }

    public void SetHrData(int attrId, DateTime? value) {
      Attributes[new HrDataId(CompId, attrId, HrValueType.Date)] = HrDataValue.From(value);
    }

    public void SetHrData(int attrId, DictionaryElement value) {
      // A null element keeps the stored dictionary id and sets element 0, e.g. (dict 7, element 3)
      // becomes (7, 0); with no stored entry, null does nothing.
      if(value == null && Attributes.TryGetValue(new HrDataId(CompId, attrId, HrValueType.Dict), out HrDataValue o)) {
        SetHrData(attrId, o.DictId,0);
        return;
      }
      if(value != null) {
        SetHrData(attrId, value.DictId, value.ValueId);
      }
    }

    private void SetHrData(int attrId, int dictId, int elemId) {
      Attributes[new HrDataId(CompId, attrId, HrValueType.Dict)] = HrDataValue.From(dictId, elemId);
    }
  }
}
