/*
 * Upgrade subscription state whose dates reach XML through proxy properties named ExpirationDate
 * and DeactivationDate. When IsDataCenter is true, the proxies set DateTimeKind to Unspecified, so
 * XmlSerializer writes the time without a zone offset. Otherwise the stored value goes out as is.
 */
using System;
using System.Xml.Serialization;

namespace LicenseServer.Common
{
  public class UpgradeSubscription
  {
    /// <summary>
    /// Never read from or written to XML, and only code in the same assembly can set it.
    /// </summary>
    [XmlIgnore()]
    public bool IsDataCenter { get; internal set; }

    public bool Enabled { get; set; }
    [XmlIgnore]
    public DateTime? ExpirationDate { get; set; }
    /// <summary>
    /// Setting this proxy during deserialization stores the value unchanged; the kind adjustment
    /// happens only when it is read.
    /// </summary>
    [XmlElement("ExpirationDate")]
    public DateTime? ExpirationDateWithExplicitDateTimeKind
    {
      get
      {
        if (!this.ExpirationDate.HasValue)
          return new DateTime?();
        if (this.IsDataCenter)
          return new DateTime?(DateTime.SpecifyKind(this.ExpirationDate.Value, DateTimeKind.Unspecified));
        else
          return new DateTime?(this.ExpirationDate.Value);
      }
      set
      {
        this.ExpirationDate = value;
      }
    }
    [XmlIgnore]
    public DateTime? DeactivationDate { get; set; }
    [XmlElement("DeactivationDate")]
    public DateTime? DeactivationDateWithExplicitDateTimeKind
    {
      get
      {
        if (this.IsDataCenter)
          return new DateTime?(DateTime.SpecifyKind(this.DeactivationDate.Value, DateTimeKind.Unspecified));
        else
          return new DateTime?(this.DeactivationDate.Value);
      }
      set
      {
        this.DeactivationDate = value;
      }
    }
    /// <summary>
    /// DeactivationDate is written only when it has a value, so serialization never reads the proxy
    /// getter for an empty date.
    /// </summary>
    public bool ShouldSerializeDeactivationDateWithExplicitDateTimeKind()
    {
      return this.DeactivationDate.HasValue;
    }
  }
}
