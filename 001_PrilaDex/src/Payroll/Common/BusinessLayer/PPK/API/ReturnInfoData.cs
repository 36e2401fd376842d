/*
 * Describes a returned item by its date, id and type, along with a list of hypermedia-style links.
 * Each ReturnInfoLink carries the usual link attributes such as href, rel, language, media and a
 * templated flag.
 */
using System;
using System.Collections.Generic;

#nullable enable
namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.API
{
  public class ReturnInfoData
  {
    public DateTime ReturnDate { get; set; }
    public long Id { get; set; }
    public string Type { get; set; }
    public List<ReturnInfoLink> Links { get; set; }
  }

  public class ReturnInfoLink
  {
    public string Deprecation { get; set; }
    public string Href { get; set; }
    public string Hreflang { get; set; }
    public string Media { get; set; }
    public string Rel { get; set; }
    public bool Templated { get; set; }
    public string Title { get; set; }
    public string Type { get; set; }
  }
}
