/*
 * Holds the persisted application settings: recent projects, licence holder, serial number and
 * last address. Each setter raises PropertyChanged through ModelBase only when the value actually
 * changes. LoadFromXml and SaveToXml resolve the given file name against the executing assembly's
 * directory, so the file is read and written beside the program. IsSerialValid checks the serial's
 * digest against the licence holder. IsSerialExpired checks only the date held in the serial's
 * last eight characters, so a serial can pass one check and fail the other.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using DataModel.Utilities;
using dorroTix.Utilities;

namespace dorroTix.Models
{
  public class ApplicationData : ModelBase
  {
    #region Construction

    public ApplicationData()
    {
    } 

    #endregion

    public BindingList<WindRosesProject> RecentFiles
    {
      get { return m_recentFiles; }
      // The comparison is by reference, so assigning a different list with identical contents
      // still raises the notification.
      set
      {
        if (value == m_recentFiles)
          return;
        m_recentFiles = value;
        OnPropertyChanged("RecentFiles");
      }
    }

    public string LicenceHolder
    {
      get { return m_licenceHolder; }
      set
      {
        if (m_licenceHolder == value)
          return;
        m_licenceHolder = value;
        OnPropertyChanged("LicenceHolder");
      }
    }

    public string SerialNumber
    {
      get { return m_serialNumber; }
      set
      {
        if (m_serialNumber == value)
          return;
        m_serialNumber = value;
        OnPropertyChanged("SerialNumber");
      }
    }

    public string LastAddress
    {
      get { return m_lastAddress; }
      set
      {
        if (m_lastAddress == value)
          return;
        m_lastAddress = value;
        OnPropertyChanged("LastAddress");
      }
    }

    private BindingList<WindRosesProject> m_recentFiles = new BindingList<WindRosesProject>();
    private string m_licenceHolder;
    private string m_serialNumber;
    private string m_lastAddress;

    /// <summary>
    /// Load from Xml file. The file is deserialised creating a new instance of the object using this method.
    /// </summary>
    public static ApplicationData LoadFromXml(string filename)
    {
      // Any failure, such as a missing file or malformed XML, is swallowed and returns a fresh
      // instance with an empty list and null strings, so a bad settings file silently resets every
      // setting.
      try
      {
        // CodeBase is a URI string, so the combined result goes through Uri.LocalPath to become a
        // plain file-system path again.
        var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
        var fullFilename = new Uri(Path.Combine(path, filename)).LocalPath;
        var applicationData = SerializeHelper.DeserializeFromXml<ApplicationData>(fullFilename);
        return applicationData;

      }
      catch (Exception)
      {
        return new ApplicationData();
      }
    }

    public void SaveToXml(string filename)
    {
      // This uses the same path resolution as LoadFromXml, but nothing is caught here, so write
      // failures reach the caller.
      var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
      var fullFilename = new Uri(Path.Combine(path, filename)).LocalPath;
      SerializeHelper.SerializeToXml<ApplicationData>(this, fullFilename);
    }

    public bool IsSerialValid()
    {
      // A serial has exactly 40 characters: a 32-character hex MD5 digest followed by eight
      // expiry-date characters. A null or empty holder or serial fails at once.
      if (string.IsNullOrEmpty(LicenceHolder) || string.IsNullOrEmpty(SerialNumber)) return false;
      if (SerialNumber.Length != 40) return false;

      var expirationDateString = SerialNumber.Substring(32, 8);

      // The digest covers the holder name, the date part and a fixed salt, so changing either the
      // name or the date breaks the match.
      var input = LicenceHolder + expirationDateString + "SERIAL_SALT_PLACEHOLDER";
      var md5 = MD5.Create();
      // ASCII encoding replaces any non-ASCII character in the holder name with '?', so such names
      // hash as if that character were '?'.
      var inputBytes = Encoding.ASCII.GetBytes(input);
      var hash = md5.ComputeHash(inputBytes);

      var sb = new StringBuilder();
      for (var i = 0; i < hash.Length; i++)
      {
        // X2 yields two uppercase hex digits per byte, so the 16-byte digest becomes 32
        // characters, matching the length of the stored part.
        sb.Append(hash[i].ToString("X2"));
      }

      // The stored digest is uppercased before comparing, so a serial written in lowercase hex
      // still matches.
      var valid = string.Compare(sb.ToString(), SerialNumber.Substring(0, 32).ToUpper());
      return valid == 0;
    }

    public bool IsSerialExpired()
    {
      try
      {
        // A null serial, a serial of any other length, non-numeric date digits, or an impossible
        // date (caught below) all count as expired.
        if (SerialNumber != null && SerialNumber.Length == 40)
        {
          var expirationDateString = SerialNumber.Substring(32, 8);
          // The eight characters are read as a four-digit year, a two-digit month and a two-digit
          // day.
          var expirationYear = int.Parse(expirationDateString.Substring(0, 4));
          var expirationMonth = int.Parse(expirationDateString.Substring(4, 2));
          var expirationDay = int.Parse(expirationDateString.Substring(6, 2));

          // The date means midnight at its start, so against the current local time the serial is
          // already expired during its listed day.
          var expired = (new DateTime(expirationYear, expirationMonth, expirationDay)) < DateTime.Now;
          return expired;
        }
        return true;
      }
      catch (Exception)
      {
        return true;
      }
    }
  }
}
